/*
 * Enum of login codes; it declares no members.
 */
namespace TellaDor.Services.Interop
{
    public enum LOGIN_CODES
    {
    }
}
