namespace TellaDor.Services.Infraction
{
    /// <summary>Where the machine stands with respect to the mine's gates: out of them, or going in or out through one.</summary>
    public enum EgateStatus
    {
        Out,
        Entering,
        Exiting
    }
}
