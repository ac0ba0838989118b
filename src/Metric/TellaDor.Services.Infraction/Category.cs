namespace TellaDor.Services.Infraction
{
    /// <summary>What an infraction scores against: the security points or the efficiency points.</summary>
    public enum Category
    {
        Security,
        Efficiency
    }
}
