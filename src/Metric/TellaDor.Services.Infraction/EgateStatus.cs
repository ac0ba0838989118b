/*
 * Three Egate states; Out is the default value, 0.
 */
namespace TellaDor.Services.Infraction
{
    public enum EgateStatus
    {
        Out,
        Entering,
        Exiting
    }
}
