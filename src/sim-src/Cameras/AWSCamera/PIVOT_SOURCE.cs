namespace TellaDor.Services
{
    /// <summary>Whose pivots: the machine of this simulator (LOCAL) or the trainee's machine seen from the instructor's station (REMOTE).</summary>
    public enum PIVOT_SOURCE
    {
        LOCAL,
        REMOTE
    }
}
