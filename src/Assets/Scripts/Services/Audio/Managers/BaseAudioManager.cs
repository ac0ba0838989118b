/*
 * Base for scene audio managers. A manager registers with the orchestrator on Start. Only once the
 * orchestrator calls InitializeInScene do InitManager, the per-frame UpdateManager and, on
 * destroy, FinalizeManager run. The helpers forward to the global audio service and split group
 * ids into the strings it takes.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public abstract class BaseAudioManager : MonoBehaviour, IInitializeInScene
    {
        public enum CollisionMaterial
        {
            Box,
            Can
        }

        [Inject] protected IGlobalAudioService globalAudioService;
        [Inject] private IOrchestrator orchestrator;

        /// <summary>
        /// Gates UpdateManager and FinalizeManager so that neither runs before initialization.
        /// </summary>
        protected bool initialized;

        private void Start()
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        public void InitializeInScene()
        {
            // InitManager runs before the flag is set. If it throws, the flag stays false, and
            // neither UpdateManager nor FinalizeManager ever runs.
            InitManager();
            initialized = true;
        }

        private void Update()
        {
            if (initialized)
            {
                UpdateManager();
            }
        }

        private void OnDestroy()
        {
            if (initialized)
            {
                // The flag is cleared before finalizing, so FinalizeManager runs at most once.
                initialized = false;
                FinalizeManager();
            }
        }

        protected virtual void InitManager()
        {
        }

        protected virtual void UpdateManager()
        {
        }

        protected virtual void FinalizeManager()
        {
        }

        protected PlayingAudioId PlayEvent(AudioID audioEvent, GameObject emitter)
        {
            return globalAudioService.PlayEvent(audioEvent, emitter);
        }

        protected void StopEvent(PlayingAudioId playingId, bool fadeOut = false)
        {
            globalAudioService.StopEvent(playingId, fadeOut);
        }

        /// <summary>
        /// Clears the caller's field, so a later stop through the same field passes null, which the
        /// service ignores.
        /// </summary>
        protected void StopEvent(ref PlayingAudioId playingId, bool fadeOut = false)
        {
            globalAudioService.StopEvent(playingId, fadeOut);
            playingId = null;
        }

        protected void SetValue(AudioID parameter, float value, GameObject emitter = null)
        {
            globalAudioService.SetValue(parameter, value, emitter);
        }

        protected void SetSwitch(AudioGroupID switchId, GameObject emitter)
        {
            globalAudioService.SetSwitch(switchId.GroupName, switchId.Name, emitter);
        }

        protected void SetState(AudioGroupID state)
        {
            globalAudioService.SetState(state.GroupName, state.Name);
        }
    }
}
