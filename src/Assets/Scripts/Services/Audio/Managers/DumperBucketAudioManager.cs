/*
 * Plays a bucket-movement sound for the dumper on the vehicle model: a pull event when the dump
 * input is positive and a push event otherwise. The sound starts once per movement and stops when
 * the bucket halts. The components are fetched in the vehicle-ready callback, and UpdateManager
 * does nothing until the engine component is found. IsBucketMoving reads whichever dump component
 * is present and stores its input in _dumpInput, which the play step then uses to choose the
 * event.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    internal class DumperBucketAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private float _inactivityOffset = 0.1f;

        private DumperControl _controller;
        private DumperController _dumperController;
        private IEngine _engine;

        private float _lastVariationTime = 0f;
        private PlayingAudioId _currentBucketEvent;
        private bool _bucketIsPlaying = false;

        private float _dumpInput;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<DumperControl>();
            _dumperController = _vehicleService.MainVehicle.GetComponentInVehicle<DumperController>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }

        protected override void FinalizeManager()
        {
        }

        protected override void UpdateManager()
        {
            if (ObjectUtil.IsNull(_engine))
            {
                return;
            }

            var model3D = _vehicleService.MainVehicle.Model3D;

            if (_engine.IsWorking())
            {
                if (IsBucketMoving())
                {
                    if (!_bucketIsPlaying)
                    {
                        if (ObjectUtil.IsNotNull(_currentBucketEvent))
                        {
                            StopEvent(_currentBucketEvent);
                        }

                        // IsBucketMoving refreshed _dumpInput in the enclosing condition, so the
                        // chosen direction matches this frame's input.
                        _currentBucketEvent = PlayEvent(_dumpInput > 0f
                            ? AudioConstants.Event.Arm_Pull_On
                            : AudioConstants.Event.Arm_Push_On,
                            model3D);

                        _bucketIsPlaying = true;
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentBucketEvent))
                    {
                        StopEvent(_currentBucketEvent);
                    }

                    _bucketIsPlaying = false;
                }
            }
            else
            {
                if (_bucketIsPlaying)
                {
                    // When the engine stops during movement, the held event is stopped and the
                    // stop sound plays once, because the flag is cleared right after.
                    StopEvent(ref _currentBucketEvent, true);
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, model3D);
                    _bucketIsPlaying = false;
                }
            }
        }

        private bool IsBucketMoving()
        {
            // DumperControl takes precedence when both components exist; DumperController is
            // consulted only when it is absent.
            if (ObjectUtil.IsNotNull(_controller))
            {
                _dumpInput = _controller.input;
                // The position must lie strictly between 0 and 1, so at either end the bucket
                // counts as still. For example, an input of 0.5 at position 1 returns false and
                // the sound stops.
                return (_controller.input != 0 && _controller.position > 0f && _controller.position < 1f);
            }

            if (ObjectUtil.IsNotNull(_dumperController))
            {
                _dumpInput = _dumperController._normalizedDumpSpeedCmd;
                // Here the motion comes from the controller's up, down or floating flags rather
                // than from the input value, with the same open 0–1 position range.
                return ((_dumperController.IsDumpGoingUp || _dumperController.IsDumpGoingDown || _dumperController.FloatingDump)
                    && (_dumperController.DumpPosition > 0f && _dumperController.DumpPosition < 1f));
            }

            return false;
        }
    }
}
