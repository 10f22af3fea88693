/*
 * Checks the creational pattern classes and the QuickSort strategy by what they print. Console
 * output is captured through ConsoleOut.Of and compared with the expected lines.
 */
using System.Collections;
using Obnoza.FC.Pattern.Behavior;
using Obnoza.FC.Pattern.Create;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class PatternTests
    {
        /// <summary>
        /// Console lines end with Environment.NewLine, so the expected output is built with it.
        /// </summary>
        private static readonly string NL = System.Environment.NewLine;

        [Fact]
        public void DirectorBuildsWithEitherBuilder()
        {
            Director director = new Director();
            Builder b1 = new ConcreteBuilder1();
            Builder b2 = new ConcreteBuilder2();
            // Both builders go through the same Director, yet each keeps its own product: b1 shows
            // PartA and PartB, and b2 shows PartX and PartY.
            director.Construct(b1);
            director.Construct(b2);
            Assert.Equal("products part....." + NL + "PartA" + NL + "PartB" + NL, ConsoleOut.Of(() => b1.GetResult().Show()));
            Assert.Contains("PartX" + NL + "PartY", ConsoleOut.Of(() => b2.GetResult().Show()));
        }

        [Fact]
        public void ShopBuildsEachVehicle()
        {
            Shop shop = new Shop();
            VehicleBuilder[] builders = { new ScooterBuilder(), new CarBuilder(), new MotorcycleBuilder() };
            // Each builder prefixes its parts with its vehicle type, and MotorcycleBuilder uses a
            // lower-case name.
            string[] types = { "Scooter", "Car", "motorcycle" };
            for (int i = 0; i < builders.Length; i++)
            {
                shop.Construct(builders[i]);
                Assert.Equal(types[i] + " frame", builders[i].Vehicle["frame"]);
                Assert.Equal(types[i] + " door", builders[i].Vehicle["door"]);
            }
            string shown = ConsoleOut.Of(() => builders[1].Vehicle.Show());
            // Show prints the type, then frame, engine, wheet and door, spelled as the builder
            // stores them.
            Assert.Contains("vehicle type:Car" + NL + "frame:Car frame" + NL + "engine:Car engine" + NL + "wheet:Car wheet" + NL + "door:Car door", shown);
        }

        [Fact]
        public void FactoriesMakeMatchingProducts()
        {
            string output = ConsoleOut.Of(() =>
            {
                foreach (AbstractFactory factory in new AbstractFactory[] { new Factory1(), new Factory2() })
                {
                    // Each factory's ProductB interacts with the ProductA from the same factory,
                    // and the printed line gives both full type names.
                    factory.CreateProductB().Interact(factory.CreateProductA());
                }
            });
            Assert.Equal(
                "Obnoza.FC.Pattern.Create.ProductB1 interacts with Obnoza.FC.Pattern.Create.ProductA1" + NL +
                "Obnoza.FC.Pattern.Create.ProductB2 interacts with Obnoza.FC.Pattern.Create.ProductA2" + NL, output);
        }

        [Fact]
        public void CreatorsAndSimpleFactoryPickTheLight()
        {
            // Each creator returns its own kind of light, and its TrunOn and TrunOff each print
            // one line.
            Assert.Equal("bulb light is turn on. " + NL, ConsoleOut.Of(() => new BulbCreator().Create().TrunOn()));
            Assert.Equal("tube light is turn off. " + NL, ConsoleOut.Of(() => new TubeCreator().Create().TrunOff()));

            LightSimpleFactory factory = new LightSimpleFactory();
            Assert.IsType<BulbLight>(factory.Create("bulb"));
            Assert.Equal("tube light is turn on. " + NL, ConsoleOut.Of(() => factory.Create("tube").TrunOn()));
            // An unknown name such as "led" yields null instead of a light.
            Assert.Null(factory.Create("led"));
        }

        [Fact]
        public void QuickSortStrategySortsTheList()
        {
            ArrayList list = new ArrayList { 5, 1, 4 };
            string output = ConsoleOut.Of(() => new QuickSort().Sort(list));
            // Sort orders the list in place and prints a single line.
            Assert.Equal(new ArrayList { 1, 4, 5 }, list);
            Assert.Equal("QuickSort list" + NL, output);
        }
    }
}
