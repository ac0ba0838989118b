/*
 * Declares a serialization type with no members.
 */
namespace TellaDor.Serialization
{
    public class MachineryCargoCycle
    {
    }
}
