/*
 * Declares an empty internal class with no members, used nowhere here.
 */
namespace Obnoza.FC.Pattern.Behavior
{
    class Mementor
    {
    }
}
