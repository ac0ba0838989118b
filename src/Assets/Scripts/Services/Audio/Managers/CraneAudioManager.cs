/*
 * Plays crane arm and hook sounds on the vehicle model, based on the crane control's active flags
 * and the signs of its inputs, and only while the engine runs. OnVehicleReady fetches the control
 * and engine components, and UpdateManager does nothing while either is missing. For the arm and
 * then the hook, PlaySound starts an event only on the first frame of movement, and releasing the
 * control stops the held event. When the engine stops with either sound flagged, one stop event
 * plays and both flags are cleared.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class CraneAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;
        private ICraneControlComponent _controller;
        private IEngine _engine;

        private PlayingAudioId _currentArmEvent;
        private PlayingAudioId _currentShovelEvent;
        private bool _armSoundIsPlaying;
        private bool _shovelSoundIsPlaying;
        private GameObject _model3D;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _controller = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICraneControlComponent>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();

            // The model is stored only when both components exist; otherwise the null check in
            // UpdateManager keeps the manager idle.
            if (ObjectUtil.IsNull(_controller) || ObjectUtil.IsNull(_engine))
            {
                return;
            }

            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        protected override void UpdateManager()
        {
            if (ObjectUtil.IsNull(_controller) || ObjectUtil.IsNull(_engine))
            {
                return;
            }

            if (_engine.IsWorking())
            {
                if (_controller.IsCraneLiftActive || _controller.IsCraneBeamsActive || _controller.IsCraneRotationActive)
                {
                    // Pull is chosen when any of the three inputs is positive and push otherwise.
                    // For example, a lift input of -0.3 with a telescopic input of 0.2 plays pull.
                    AudioID audioID = (_controller.CraneBoomLiftInput > 0f || _controller.CraneBoomTelescopicInput > 0f || _controller.CraneRotationInput > 0f) ?
                        AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On;

                    PlaySound(audioID, ref _currentArmEvent, ref _armSoundIsPlaying);
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentArmEvent))
                    {
                        StopEvent(ref _currentArmEvent);
                    }

                    _armSoundIsPlaying = false;
                }

                if (_controller.IsHookActive)
                {
                    // A positive hook input picks the pull event; a zero or negative input picks
                    // the push event.
                    AudioID audioID = _controller.CraneHookLiftInput > 0f ?
                        AudioConstants.Event.Sholve_On_Pull : AudioConstants.Event.Sholve_On_Push;

                    PlaySound(audioID, ref _currentShovelEvent, ref _shovelSoundIsPlaying);
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentShovelEvent))
                    {
                        StopEvent(ref _currentShovelEvent);
                    }

                    _shovelSoundIsPlaying = false;
                }
            }
            else
            {
                if (_armSoundIsPlaying || _shovelSoundIsPlaying)
                {
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, _model3D);
                    _armSoundIsPlaying = false;
                    _shovelSoundIsPlaying = false;
                }
            }
        }

        /// <summary>
        /// The handle and the flag are passed by ref, so one routine serves both the arm pair and
        /// the hook pair of fields.
        /// </summary>
        private void PlaySound(AudioID audio, ref PlayingAudioId audioEvent, ref bool audioIsPlaying)
        {
            // The playing flag guards start-up. A change of input direction while the control
            // stays active does not switch the event until the control is released and used again.
            if (!audioIsPlaying)
            {
                // Any event still held is stopped before its handle is overwritten, so two events
                // for the same part never overlap.
                if (ObjectUtil.IsNotNull(audioEvent))
                {
                    StopEvent(audioEvent);
                }

                audioEvent = PlayEvent(audio, _model3D);
                audioIsPlaying = true;
            }
        }
    }
}
