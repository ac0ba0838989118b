namespace TellaDor.Services
{
    /// <summary>What a client failed to do, as it reports to the others through the network message service.</summary>
    public enum NetError
    {
        SPAWN,
        NETPHYSICS,
    }
}
