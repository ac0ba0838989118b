/*
 * Asset-bundle work for scenes: preparing bundles, listing the scenes of a scenery for a
 * LoadFromSource, and unloading one scene's bundles or all of them.
 */
using System.Collections.Generic;

namespace TellaDor.Services
{
    public interface IBundleService
    {
        void InitBundlesForScene();
        IEnumerable<string> GetLocalizatedScenes(string scenery, LoadFromSource source);
        void UnloadSceneBundle(string sceneName);
        void UnloadBundles();
    }
}
