/*
 * Plays the track-rolling sound of a tracked vehicle and feeds its speed to the Velocity parameter
 * each frame. OnVehicleReady gathers the engine, the wheel or AGX track component, and the drive
 * train's top speed. UpdateManager then starts Chains_On once when the tracks move with the engine
 * running. On the first frame that this stops being true, it stops the sound and plays Chains_Off.
 * TracksAreMoving is virtual, so a subclass can decide motion differently.
 */
using Zenject;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorRollingAudioManager : BaseAudioManager
    {
        //Injected fields
        [Inject]
        private IVehicleService _vehicleService;

        //Private fields
        private PlayingAudioId _rollingEvent;
        /// <summary>
        /// Guards both transitions so each sound plays once per change rather than every frame.
        /// </summary>
        private bool _isRolling = false;

        private IEngine _engine;
        private IWheels _wheels;
        protected ITracksAGX _tracksAGX;
        protected DriveTrainController _driveTrain;
        private int frontAxleLeftWheelIndex;
        private int frontAxleRightWheelIndex;
        protected float currentSpeed;
        protected float maxSpeed;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            _rollingEvent = null;
        }

        protected override void UpdateManager()
        {
            currentSpeed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();
            // Abs makes reverse speed count like forward speed: with maxSpeed 20, both -10 km/h
            // and 10 km/h are passed to MathUtils.Scale as 10 against the 0–20 range.
            var velocityParamValue = MathUtils.Scale(Mathf.Abs(currentSpeed),
                                                            0f,
                                                            maxSpeed,
                                                            0f,
                                                            1f);

            SetValue(AudioConstants.Parameters.Velocity, velocityParamValue);
            
            if (TracksAreMoving() && _engine.IsWorking())
            {
                if (!_isRolling)
                {
                    _rollingEvent = PlayEvent(AudioConstants.Event.Chains_On, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = true;
                }
            }
            else
            {
                if (_isRolling)
                {
                    StopEvent(ref _rollingEvent, true);
                    PlayEvent(AudioConstants.Event.Chains_Off, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = false;
                }
            }
        }

        protected virtual bool TracksAreMoving()
        {
            // Wheel data takes precedence over AGX tracks; with neither present, the tracks count
            // as still.
            if(_wheels.IsNotNull())
            {
                var leftAngularVelocity = _wheels.WheelStates()[frontAxleLeftWheelIndex].angularVelocity;
                var rightAngularVelocity = _wheels.WheelStates()[frontAxleRightWheelIndex].angularVelocity;

                // Either front wheel turning faster than 0.1 in magnitude counts as moving: 0.05
                // and -0.2 give true, while 0.05 and 0.08 give false.
                return Mathf.Abs(leftAngularVelocity) > 0.1f ||
                       Mathf.Abs(rightAngularVelocity) > 0.1f;
            }
            else if (_tracksAGX.IsNotNull())
            {
                // Any non-zero track input, of either sign, counts as moving, regardless of the
                // actual track speed.
                bool leftTrackIsMoving = _tracksAGX.LeftTrackInput > 0 ||
                       _tracksAGX.LeftTrackInput < 0;

                bool rightTrackIsMoving = _tracksAGX.RightTrackInput > 0 ||
                       _tracksAGX.RightTrackInput < 0;

                return leftTrackIsMoving || rightTrackIsMoving;
            }

            return false;
        }

        private void OnVehicleReady()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _wheels = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheels>();
            _tracksAGX = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ITracksAGX>();
            _driveTrain = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<DriveTrainController>();
            // MaxSpeed is copied once here, so the Velocity range keeps this value for the rest of
            // the run.
            maxSpeed = _driveTrain.MaxSpeed;

            if (_wheels.IsNotNull())
            {
                // Axle 0 is used for both indices, with the Default position for the left wheel
                // and Right for the right one; the indices are set only when wheels exist.
                frontAxleLeftWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Default);
                frontAxleRightWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Right);
            }
        }
    }
}
