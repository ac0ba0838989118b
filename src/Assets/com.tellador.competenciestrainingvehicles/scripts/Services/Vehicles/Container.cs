/*
 * Empty class with no members or behaviour.
 */
namespace TellaDor.Vehicles
{
    public class Container
    {
    }
}
