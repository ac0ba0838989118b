/*
 * A bundle service that loads no bundles: init and unload do nothing, and a scenery maps to one
 * scene with its own name, or to none when null or empty.
 */
using System.Collections.Generic;

namespace TellaDor.Services
{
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
