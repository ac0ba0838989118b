using System;

namespace TellaDor.Services
{
    /// <summary>Loads the scenes of the sceneries, and tells when each one is loaded.</summary>
    public interface IGlobalSceneryService : IGlobalService
    {
        LoadFromSource LoadSceneFrom { get; }

        event Action<string> OnSceneryLoaded;

        void LoadSceneAdditive(string scenery);
    }
}
