/*
 * Director drives any Builder through BuildPartA and then BuildPartB, and the caller reads the
 * finished Product from GetResult. Each concrete builder adds its own part names to a Product,
 * which Show prints.
 */
using System;
using System.Collections;

namespace Obnoza.FC.Pattern.Create
{
    public class Director
    {
        /// <summary>
        /// The order matters: both concrete builders create their Product in BuildPartA, so calling
        /// BuildPartB alone would hit a null product.
        /// </summary>
        public void Construct(Builder blder)
        {
            blder.BuildPartA();
            blder.BuildPartB();
        }
    }

    public abstract class Builder
    {
        public abstract void BuildPartA();

        public abstract void BuildPartB();

        public abstract Product GetResult();
    }

    public class ConcreteBuilder1 : Builder
    {
        private Product product;

        public override void BuildPartA()
        {
            // Each BuildPartA call starts a fresh Product and drops any earlier one held by this
            // builder.
            product = new Product();
            product.Add("PartA");
        }

        public override void BuildPartB()
        {
            product.Add("PartB");
        }

        public override Product GetResult()
        {
            return product;
        }
    }

    public class ConcreteBuilder2 : Builder
    {
        private Product product;

        public override void BuildPartA()
        {
            product = new Product();
            product.Add("PartX");
        }

        public override void BuildPartB()
        {
            product.Add("PartY");
        }

        public override Product GetResult()
        {
            return product;
        }
    }

    public class Product
    {
        /// <summary>
        /// Part names in insertion order, as printed by Show.
        /// </summary>
        ArrayList parts = new ArrayList();

        public void Add(string part)
        {
            parts.Add(part);
        }

        public void Show()
        {
            Console.WriteLine("products part.....");
            foreach (string part in parts)
            {
                Console.WriteLine(part);
            }
        }
    }
}
