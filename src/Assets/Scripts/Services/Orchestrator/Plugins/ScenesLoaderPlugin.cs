/*
 * Loads the exercise's scenery as localized scenes, adding them one at a time, then frees memory
 * and reports initialized. PrepareScenes fills a queue with every scene whose name lacks "_oc" and
 * "_lighting", in list order, followed by only the first lighting scene; occlusion scenes are
 * never queued. LoadScene dequeues one name, subscribes to OnSceneryLoaded and requests the load.
 * The handler unsubscribes and, through DoDelay, loads the next scene or finishes. Dispose unloads
 * whichever of the scenery's scenes are loaded, along with their bundles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ScenesLoaderPlugin : BaseOrchestratorPlugin, IScenesLoaderPlugin
    {
        private const string LightingSufix = "_lighting";
        private const string OcclusionSufix = "_oc";

        [Inject] private readonly IGlobalSceneryService _globalSceneryService;
        [Inject] private readonly IBundleService bundleService;
        [Inject] private readonly IContextService contextService;
        [Inject] private IExerciseConfigurationPlugin exercisePlugin;

        /// <summary>
        /// Shared between LoadScene and the load callbacks; it drives the one-at-a-time chain.
        /// </summary>
        readonly Queue<string> sceneriesToLoad = new Queue<string>();

        /// <summary>
        /// Name of the scene currently loading, used only for progress text.
        /// </summary>
        string sceneToLoad;

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            bundleService.InitBundlesForScene();

            PrepareScenes();
            LoadScene();
        }

        public override void Dispose()
        {
            UnloadScenery();
            bundleService.UnloadBundles();
            Disposed();
        }

        private void PrepareScenes()
        {
            string scenery = GetScenery();
            sceneriesToLoad.Clear();

            var localizedScenes = bundleService.GetLocalizatedScenes(scenery, _globalSceneryService.LoadSceneFrom);
            var sceneriesToLoadArray = localizedScenes.ToList();

            // An empty list is only logged: the queue stays empty and LoadScene goes straight to
            // FinishLoad.
            if (sceneriesToLoadArray.Count == 0)
            {
                Debug.LogError($"No existen escenas para {scenery}");
            }

            foreach (var scenerie in sceneriesToLoadArray)
            {
                // Matching is case-insensitive on the lowered name. For example, from "City",
                // "City_LIGHTING" and "City_oc", only "City" is queued here.
                if (
                    !scenerie.ToLowerInvariant().Contains(OcclusionSufix) &&
                    !scenerie.ToLowerInvariant().Contains(LightingSufix)
                   )
                {
                    sceneriesToLoad.Enqueue(scenerie);
                }
            }

            if (sceneriesToLoadArray.Any(scn => scn.ToLowerInvariant().Contains(LightingSufix)))
            {
                // Only the first lighting match is added, and it goes after all content scenes. In
                // the example above, the queue becomes "City", then "City_LIGHTING".
                sceneriesToLoad.Enqueue(sceneriesToLoadArray.First(scn => scn.ToLowerInvariant().Contains(LightingSufix)));
            }
        }

        private void LoadScene()
        {
            if (sceneriesToLoad.Count > 0)
            {
                // The handler subscribes once per scene and unsubscribes itself, so each completed
                // load triggers exactly one continuation. The scenery argument is ignored.
                _globalSceneryService.OnSceneryLoaded += OnSceneLoaded;
                sceneToLoad = sceneriesToLoad.Dequeue();
                PrintProgress(sceneToLoad);
                _globalSceneryService.LoadSceneAdditive(sceneToLoad);
            }
            else
            {
                FinishLoad();
            }
        }

        void OnSceneLoaded(string scenery)
        {
            _globalSceneryService.OnSceneryLoaded -= OnSceneLoaded;
            // Moving on only after DoDelay runs LoadNextScene keeps the loads strictly sequential.
            DoDelay("Last Loaded: " + sceneToLoad, LoadNextScene);
        }

        void LoadNextScene()
        {
            if (sceneriesToLoad.Any())
            {
                LoadScene();
            }
            else
            {
                FinishLoad();
            }
        }

        private void FinishLoad()
        {
            sceneriesToLoad.Clear();
            // This runs after all scenes are in, so the collection and asset unload also release
            // anything left over from loading.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            Initialized();
        }


        private void UnloadScenery()
        {
            string scenery = GetScenery();
            // The scene list is built with the Bundle source whatever source was used to load.
            // Only scenes reported as loaded are unloaded and have their bundle released.
            var localizedScenes = bundleService.GetLocalizatedScenes(scenery, LoadFromSource.Bundle);
            foreach (var sceneryNameWithLang in localizedScenes)
            {
                if (SceneManager.GetSceneByName(sceneryNameWithLang).isLoaded)
                {
                    SceneManager.UnloadScene(sceneryNameWithLang);
                    bundleService.UnloadSceneBundle(sceneryNameWithLang);
                }
            }
        }

        private string GetScenery()
        {
            // An explicit "SCENARIO" exercise parameter wins. Otherwise the template's scenery is
            // used when a configuration exists. With neither, the result is null.
            if (!exercisePlugin.ExerciseParams.TryGetValue("SCENARIO", out string scenery) &&
                ObjectUtil.IsNotNull(exercisePlugin.ExerciseConfiguration))
            {
                scenery = exercisePlugin.ExerciseConfiguration.ExerciseTemplate.Scenery;
            }

            return scenery;
        }
    }
}
