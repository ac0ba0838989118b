namespace TellaDor.Services
{
    /// <summary>The tiredness whose effects the trainee's view shows.</summary>
    public enum TirednessLevel
    {
        NONE,
        MEDIUM,
        HIGH
    }
}
