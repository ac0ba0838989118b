namespace TellaDor.Services.Infraction
{
    /// <summary>How hard a contact must be to count as a collision of its kind: a soft one counts on any touch.</summary>
    public enum CollisionIntensity
    {
        Soft,
        Hard
    }
}
