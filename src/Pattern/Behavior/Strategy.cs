/*
 * Defines a sort abstraction over ArrayList; QuickSort sorts the list in place with the default
 * comparer and then prints a line.
 */
using System;
using System.Collections;

namespace Obnoza.FC.Pattern.Behavior
{
    public abstract class SortStrategy
    {
        public abstract void Sort(ArrayList list);
    }

    public sealed class QuickSort : SortStrategy
    {
        public override void Sort(ArrayList list)
        {
            list.Sort();
            Console.WriteLine("QuickSort list");
        }
    }

    public sealed class Strategy
    { }
}
