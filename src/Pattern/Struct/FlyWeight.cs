/*
 * Declares one internal class with no fields or methods.
 */
namespace Obnoza.FC.Pattern.Struct
{
    class FlyWeight
    { }
}
