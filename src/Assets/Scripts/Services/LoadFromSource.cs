namespace TellaDor.Services
{
    /// <summary>Where the scenes of a scenery are loaded from: the scenes of the build, or asset bundles.</summary>
    public enum LoadFromSource
    {
        Build,
        Bundle
    }
}
