/*
 * The error kinds that NetworkMessageService passes to its onNetError subscribers.
 */
namespace TellaDor.Services
{
    public enum NetError
    {
        SPAWN,
        NETPHYSICS,
    }
}
