/*
 * Drives the wheel loader's arm (boom) and shovel (bucket) loop sounds from its inputs, read from
 * either a WheelLoaderControl or an IWheelLoaderAGX. base.InitManager is called in the
 * vehicle-ready callback only when one of them exists. Each frame with the engine running,
 * CheckWheelLoaderInputs refreshes the inputs. A part that becomes active starts a
 * direction-specific loop, and one that goes idle stops its loop. If the engine stops while either
 * loop plays, both are stopped and one shared stop event plays.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    class WheelLoaderShovelAudioManager : BaseAudioManager
    {
        [Inject] VehicleDynamics.IVehicleService _vehicleService;

        private VehiclePhysics.Specialized.WheelLoaderControl _controller;
        private VehicleDynamics.IWheelLoaderAGX _wheelLoaderAGX;
        private VehicleDynamics.IEngine _engine;

        private float _lastVariationTime;
        private bool _isBucketActive = true;
        private bool _isBoomActive = true;
        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying = false;


        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying = false;


        private bool _earthShovelPlaying = false;

        private bool _isBoomInput;
        private bool _isBucketInput;
        private float _boomInput;
        private float _bucketInput;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnServiceReady);
        }

        private void OnServiceReady()
        {
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<VehiclePhysics.Specialized.WheelLoaderControl>();
            _wheelLoaderAGX = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IWheelLoaderAGX>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();

            // If both exist, CheckWheelLoaderInputs prefers the controller.
            if (_controller.IsNotNull() || _wheelLoaderAGX.IsNotNull())
            {
                base.InitManager();
            }
        }

        protected override void UpdateManager()
        {
            if (ObjectUtil.IsNull(_engine))
            {
                return;
            }

            GameObject currentVehicle = _vehicleService.MainVehicle.Model3D;

            if (_engine.IsWorking())
            {
                CheckWheelLoaderInputs();

                if (_isBoomActive)
                {
                    // The _armIsPlaying flag makes the start happen once per activation, not every
                    // frame.
                    if (!_armIsPlaying)
                    {
                        if (_currentArmEvent.IsNotNull())
                        {
                            StopEvent(_currentArmEvent);
                        }
                        // The direction is picked only when the loop starts: positive is pull,
                        // zero or negative is push. For example, boom 0.5 starts Arm_Pull_On, and
                        // moving to -0.5 without going idle keeps that event.
                        _currentArmEvent = PlayEvent(_boomInput > 0 ? AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On, currentVehicle);

                        _armIsPlaying = true;
                    }
                }
                else
                {
                    if (_currentArmEvent.IsNotNull())
                    {
                        StopEvent(_currentArmEvent);
                    }
                    // Clearing the flag lets the next activation start a fresh event, possibly in
                    // the other direction.
                    _armIsPlaying = false;
                }

                if (_isBucketActive)
                {
                    if (!_shovelIsPlaying)
                    {
                        if (_currentShovelEvent.IsNotNull())
                        {
                            StopEvent(_currentShovelEvent);
                        }

                        // Same rule for the bucket: positive input pulls, anything else pushes.
                        _currentShovelEvent = PlayEvent(_bucketInput > 0 ? AudioConstants.Event.Sholve_On_Pull : AudioConstants.Event.Sholve_On_Push, currentVehicle);

                        _shovelIsPlaying = true;
                    }

                }
                else
                {
                    if (_currentShovelEvent.IsNotNull())
                    {
                        StopEvent(_currentShovelEvent);

                    }
                    _shovelIsPlaying = false;
                }
            }
            else if (_armIsPlaying || _shovelIsPlaying)
            {
                if (_currentArmEvent.IsNotNull())
                {
                    StopEvent(_currentArmEvent);
                }
                if (_currentShovelEvent.IsNotNull())
                {
                    StopEvent(_currentShovelEvent);
                }
                PlayEvent(AudioConstants.Event.SholveArm_Stop, currentVehicle);
                _armIsPlaying = false;
                _shovelIsPlaying = false;
            }
        }
        /// <summary>
        /// With the controller, "active" means a non-zero input. With the AGX, the active flags
        /// come from the component itself, separate from the speed commands.
        /// </summary>
        private void CheckWheelLoaderInputs()
        {
            if (_controller.IsNotNull())
            {
                _isBoomActive = (_controller.boomInput != 0);
                _isBucketActive = (_controller.bucketInput != 0);
                _boomInput = _controller.boomInput;
                _bucketInput = _controller.bucketInput;
            }
            else if (_wheelLoaderAGX.IsNotNull())
            {
                _boomInput = _wheelLoaderAGX.NormalizedBoomSpeedCmd;
                _bucketInput = _wheelLoaderAGX.NormalizedBucketSpeedCmd;
                _isBoomActive = _wheelLoaderAGX.IsBoomActive;
                _isBucketActive = _wheelLoaderAGX.IsBucketActive;
            }
        }
    }
}
