/*
 * Each concrete factory creates a matched pair of products: Factory1 yields ProductA1 and
 * ProductB1, and Factory2 yields ProductA2 and ProductB2. Client code holds only the abstract
 * types and lets a B product interact with an A product.
 */
using System;

namespace Obnoza.FC.Pattern.Create
{
    public abstract class AbstractFactory
    {
        public abstract AbstractProductA CreateProductA();
        public abstract AbstractProductB CreateProductB();
    }

    public abstract class AbstractProductA
    { }

    public abstract class AbstractProductB
    {
        /// <summary>
        /// The concrete overrides only print both objects; with no ToString override, their type
        /// names appear.
        /// </summary>
        public abstract void Interact(AbstractProductA a);
    }

    public class Factory1 : AbstractFactory
    {
        public override AbstractProductA CreateProductA()
        {
            return new ProductA1();
        }

        public override AbstractProductB CreateProductB()
        {
            return new ProductB1();
        }
    }

    public class Factory2 : AbstractFactory
    {
        public override AbstractProductA CreateProductA()
        {
            return new ProductA2();
        }

        public override AbstractProductB CreateProductB()
        {
            return new ProductB2();
        }
    }

    public class ProductA1 : AbstractProductA
    {
    }

    public class ProductA2 : AbstractProductA
    {
    }

    public class ProductB1 : AbstractProductB
    {
        public override void Interact(AbstractProductA a)
        {
            // String concatenation calls ToString on this and on a; a null a adds empty text.
            Console.WriteLine(this + " interacts with " + a);
        }
    }

    public class ProductB2 : AbstractProductB
    {
        public override void Interact(AbstractProductA a)
        {
            Console.WriteLine(this + " interacts with " + a);
        }
    }
}
