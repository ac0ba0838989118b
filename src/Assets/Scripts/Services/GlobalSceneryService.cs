/*
 * Loads sceneries additively from the build by scene name and raises OnSceneryLoaded with that
 * name once loading completes. GlobalInitialization marks the service ready at once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TellaDor.Services
{
    public class GlobalSceneryService : IGlobalSceneryService
    {
        private const string LOG_CAT = "GlobalSceneryService";

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action<string> OnSceneryLoaded;

        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }

        public LoadFromSource LoadSceneFrom => LoadFromSource.Build;

        public void GlobalInitialization()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void LoadSceneAdditive(string scenery)
        {
            Debug.Log(LOG_CAT + " Loading scene " + scenery);
            // LoadSceneAsync returns null when the scene cannot be loaded, for example when it is
            // not in the build.
            AsyncOperation operation = SceneManager.LoadSceneAsync(scenery, LoadSceneMode.Additive);
            if (operation == null)
            {
                Debug.LogError(LOG_CAT + " Scene " + scenery + " can not be loaded");
                return;
            }

            // The event is raised only on completion, so the scene is loaded by the time listeners
            // run.
            operation.completed += loaded => OnSceneryLoaded?.Invoke(scenery);
        }
    }
}
