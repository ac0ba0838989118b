using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The scenes of a scenery are the scenes registered in the build under the scenery's name; this build has no asset
    /// bundles, so there is nothing to load before the scenes nor to unload after them.
    /// </summary>
    public class BundleService : IBundleService
    {
        public void InitBundlesForScene()
        {
        }

        public IEnumerable<string> GetLocalizatedScenes(string scenery, LoadFromSource source)
        {
            if (string.IsNullOrEmpty(scenery))
            {
                return new string[0];
            }

            return new[] { scenery };
        }

        public void UnloadSceneBundle(string sceneName)
        {
        }

        public void UnloadBundles()
        {
        }
    }
}
