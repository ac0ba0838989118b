/*
 * Plays the arm and shovel hydraulic sounds for an excavator driven only through IExcavatorAGX.
 * Each frame while the engine runs, boom or stick activity drives the arm sound and bucket or
 * swing activity drives the shovel sound. Each sound starts once when its activity begins and
 * stops when it ends. The direction of each comes from the sign of a normalized speed command at
 * the moment it starts. When the engine stops with either sound on, both are stopped and
 * SholveArm_Stop plays once.
 */
using Zenject;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorShovelAudioManager : BaseAudioManager
    {
        //Injected fields
        [Inject]
        private IVehicleService _vehicleService;

        //Excavator AGX reference
        private IExcavatorAGX _controller;
        private IEngine _engine;

        private float _lastVariationTime;

        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;

        private PlayingAudioId _currentShovelEvent;

        private bool _shovelIsPlaying;

        private bool _earthShovelPlaying;

        private GameObject _model3D;
        
        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _controller = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavatorAGX>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            // Without both components, setup ends early and _model3D stays null.
            if (_controller.IsNull() || _engine.IsNull())
            {
                return;
            }

            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        protected override void UpdateManager()
        {
            if (_engine.IsWorking())
            {
                bool armsAreWorking = _controller.IsBoomActive || _controller.IsStickActive;
                // Swing activity also counts as shovel work, so swinging alone starts the shovel
                // sound, with its direction taken from the bucket command.
                bool shovelIsWorking = _controller.IsBucketActive || _controller.IsSwingActive;


                if (armsAreWorking)
                {
                    if (!_armIsPlaying)
                    {
                        StopEvent(ref _currentArmEvent, true);
                        // Example: a boom command of 0.5 gives Arm_Pull_On, while 0 or any
                        // negative value gives Arm_Push_On. The choice is not revisited while the
                        // arm keeps working.
                        _currentArmEvent = PlayEvent(_controller.NormalizedBoomSpeedCmd > 0
                                                         ? AudioConstants.Event.Arm_Pull_On
                                                         : AudioConstants.Event.Arm_Push_On,
                                                     _model3D);
                        _armIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentArmEvent, true);
                    _armIsPlaying = false;
                }

                if (shovelIsWorking)
                {
                    if (!_shovelIsPlaying)
                    {
                        // Any previous shovel instance is stopped first so only one plays.
                        if (_currentShovelEvent.IsNotNull())
                        {
                            StopEvent(_currentShovelEvent, true);
                        }

                        _currentShovelEvent = PlayEvent(_controller.NormalizedBucketSpeedCmd > 0
                                                        ? AudioConstants.Event.Sholve_On_Pull
                                                        : AudioConstants.Event.Sholve_On_Push, _model3D);

                        _shovelIsPlaying = true;
                    }
                }
                else
                {
                    if (_currentShovelEvent.IsNotNull())
                    {
                        StopEvent(_currentShovelEvent, true);
                    }

                    _shovelIsPlaying = false;
                }
            }
            else if (_armIsPlaying || _shovelIsPlaying)
            {
                // Runs only on the first frame after the engine stops while a sound is flagged;
                // clearing both flags keeps SholveArm_Stop from repeating on later frames.
                StopEvent(ref _currentArmEvent, true);
                StopEvent(ref _currentShovelEvent, true);
                PlayEvent(AudioConstants.Event.SholveArm_Stop, _model3D);
                _armIsPlaying = false;
                _shovelIsPlaying = false;
            }
        }
    }
}
