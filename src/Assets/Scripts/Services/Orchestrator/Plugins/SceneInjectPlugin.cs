/*
 * Gathers the scene objects that need dependency injection and has the Zenject container inject
 * each one. These are objects tagged SceneInjectable through MultiTag, plus every object carrying
 * a culling or volume behaviour. The work is synchronous, so the plugin reports initialized before
 * Initialize returns.
 */
using UnityEngine;
using Core.CullingSystem.Behaviours;
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class SceneInjectPlugin : BaseOrchestratorPlugin, ISceneInjectPlugin
    {
        [Inject] private DiContainer container;

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            var injectables = GetInjectables();

            foreach (var go in injectables)
            {
                // Injection runs on the whole game object, so every injectable component on it
                // receives its dependencies.
                container.InjectGameObject(go);
            }

            Initialized();
        }

        private IEnumerable<GameObject> GetInjectables()
        {
            // Only active objects are returned by FindObjectsOfType, so objects disabled at this
            // point are not injected.
            var multitagGameObjects = Object
                .FindObjectsOfType<MultiTag>()
                .Where(multitag => multitag.ContainsTag(Tags.SceneInjectable))
                .Select(multiTag => multiTag.gameObject);

            var cullingGameObjects = Object
                .FindObjectsOfType<BaseCullingBehaviour>()
                .Select(culling => culling.gameObject);

            var volumeGameObjects = Object
                .FindObjectsOfType<BaseVolumeBehaviour>()
                .Select(volumeBehaviour => volumeBehaviour.gameObject);

            // Union removes duplicates, so an object matched by more than one query, such as a
            // tagged culling object, is injected only once.
            return multitagGameObjects.Union(cullingGameObjects).Union(volumeGameObjects);
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
