/*
 * Declares an empty internal class with no members or behavior.
 */
namespace Obnoza.FC.Pattern.Struct
{
    internal class Bridge
    {
    }
}
