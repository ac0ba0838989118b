/*
 * Empty marker interface for settings types; it declares no members.
 */
namespace TellaDor.Configuration
{
    public interface ISettings
    {
    }
}
