/*
 * Declares an internal class with no members.
 */
namespace Obnoza.FC.Pattern.Behavior
{
    class ResChain
    {
    }
}
