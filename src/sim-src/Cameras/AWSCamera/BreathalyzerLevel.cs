namespace TellaDor.Services
{
    /// <summary>The alcohol level whose effects the trainee's view shows.</summary>
    public enum BreathalyzerLevel
    {
        NONE,
        LOW,
        MEDIUM,
        HIGH
    }
}
