/*
 * Maps a light type string to a concrete Light whose TrunOn and TrunOff print a message.
 */
using System;

namespace Obnoza.FC.Pattern.Create
{
    public abstract class Light
    {
        public abstract void TrunOn();
        public abstract void TrunOff();
    }

    public class BulbLight : Light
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

    public class TubeLight : Light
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

    public class LightSimpleFactory
    {
        public Light Create(string lightType)
        {
            // Matching is exact and case-sensitive, so "Bulb" or " bulb" falls through to null.
            switch (lightType)
            {
                case "bulb":
                    return new BulbLight();
                case "tube":
                    return new TubeLight();
            }
            // Unknown types and a null lightType both return null, so callers must check the
            // result before calling TrunOn.
            return null;
        }
    }
}
