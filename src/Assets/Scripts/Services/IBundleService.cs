using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>The asset bundles of the exercise's scenes: which scenes a scenery has, and their loading and unloading.</summary>
    public interface IBundleService
    {
        void InitBundlesForScene();
        IEnumerable<string> GetLocalizatedScenes(string scenery, LoadFromSource source);
        void UnloadSceneBundle(string sceneName);
        void UnloadBundles();
    }
}
