/*
 * Pairs each creator with one light type: BulbCreator returns a new BulbLight2 and TubeCreator a
 * new TubeLight2, and the lights only print a fixed console message when switched. Callers hold a
 * Creator and call Create to get a Light2 without naming its concrete class.
 */
using System;

namespace Obnoza.FC.Pattern.Create
{
    public abstract class Light2
    {
        public abstract void TrunOn();
        public abstract void TrunOff();
    }
    public class BulbLight2 : Light2
    {
        public override void TrunOn()
        {
            Console.WriteLine("bulb light is turn on. ");
        }
        public override void TrunOff()
        {
            Console.WriteLine("bulb light is turn off. ");
        }
    }
    public class TubeLight2 : Light2
    {
        public override void TrunOn()
        {
            Console.WriteLine("tube light is turn on. ");
        }
        public override void TrunOff()
        {
            Console.WriteLine("tube light is turn off. ");
        }
    }

    public abstract class Creator
    {
        /// <summary>
        /// Each override returns a fresh instance on every call; nothing is cached.
        /// </summary>
        public abstract Light2 Create();
    }
    public class BulbCreator : Creator
    {
        public override Light2 Create()
        {
            return new BulbLight2();
        }
    }
    public class TubeCreator : Creator
    {
        public override Light2 Create()
        {
            return new TubeLight2();
        }
    }
}
