/*
 * Shop assembles a Vehicle by calling a VehicleBuilder's four steps in a fixed order: frame,
 * engine, wheet, door. Each concrete builder stores its own descriptive strings under the same
 * four keys. The caller then reads the result through the Vehicle property. Vehicle keeps its
 * parts in a Hashtable keyed by name, and Show prints the type and the four known keys.
 */
using System;
using System.Collections;

namespace Obnoza.FC.Pattern.Create
{
    public class Shop
    {
        public void Construct(VehicleBuilder blder)
        {
            // BuildFrame must run first, because each builder creates its Vehicle there; the later
            // steps index into _vehicle and would fail on null.
            blder.BuildFrame();
            blder.BuildEngine();
            blder.BuildWheet();
            blder.BuildDoor();
        }
    }

    public abstract class VehicleBuilder
    {
        /// <summary>
        /// Shared with subclasses, which replace it in BuildFrame; the Vehicle property returns
        /// null until then.
        /// </summary>
        protected Vehicle _vehicle;

        public abstract void BuildFrame();
        public abstract void BuildEngine();
        public abstract void BuildWheet();
        public abstract void BuildDoor();

        public Vehicle Vehicle
        {
            get
            {
                return _vehicle;
            }
        }
    }

    public class MotorcycleBuilder : VehicleBuilder
    {
        public override void BuildFrame()
        {
            // Because the vehicle is created here, calling Construct again on the same builder
            // replaces the earlier result.
            _vehicle = new Vehicle("motorcycle");
            _vehicle["frame"] = "motorcycle frame";
        }

        public override void BuildEngine()
        {
            _vehicle["engine"] = "motorcycle engine";
        }

        public override void BuildWheet()
        {
            _vehicle["wheet"] = "motorcycle wheet";
        }

        public override void BuildDoor()
        {
            _vehicle["door"] = "motorcycle door";
        }
    }

    public class CarBuilder : VehicleBuilder
    {
        public override void BuildFrame()
        {
            _vehicle = new Vehicle("Car");
            _vehicle["frame"] = "Car frame";
        }

        public override void BuildEngine()
        {
            _vehicle["engine"] = "Car engine";
        }

        public override void BuildWheet()
        {
            _vehicle["wheet"] = "Car wheet";
        }

        public override void BuildDoor()
        {
            _vehicle["door"] = "Car door";
        }
    }

    public class ScooterBuilder : VehicleBuilder
    {
        public override void BuildFrame()
        {
            _vehicle = new Vehicle("Scooter");
            _vehicle["frame"] = "Scooter frame";
        }

        public override void BuildEngine()
        {
            _vehicle["engine"] = "Scooter engine";
        }

        public override void BuildWheet()
        {
            _vehicle["wheet"] = "Scooter wheet";
        }

        public override void BuildDoor()
        {
            _vehicle["door"] = "Scooter door";
        }
    }

    public class Vehicle
    {
        string type;

        /// <summary>
        /// Hashtable returns null for a missing key, so the indexer yields null and Show prints an
        /// empty value after the label rather than throwing.
        /// </summary>
        Hashtable parts = new Hashtable();

        public Vehicle(string strType)
        {
            type = strType;
        }

        /// <summary>
        /// Any key is accepted, but Show prints only frame, engine, wheet and door.
        /// </summary>
        public object this[string key]
        {
            get
            {
                return parts[key];
            }
            set
            {
                parts[key] = value;
            }
        }

        public void Show()
        {
            Console.WriteLine("---------------------------------------");
            Console.WriteLine("vehicle type:" + type);
            Console.WriteLine("frame:" + parts["frame"]);
            Console.WriteLine("engine:" + parts["engine"]);
            Console.WriteLine("wheet:" + parts["wheet"]);
            Console.WriteLine("door:" + parts["door"]);
        }
    }
}
