/*
 * Turns the excavator engine's state into sounds each frame. The RPM, mapped through a curve, sets
 * the Rpm parameter, and each change between running and stopped plays Motor_On or Motor_Off once.
 * Holding the ignition key while the engine is off plays the starter sound. The ignition and
 * engine components come from OnVehicleReady, which must have run before the first update.
 */
using Zenject;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorEngineAudioManager : BaseAudioManager
    {
        //Injected fields
        [Inject]
        private IVehicleService _vehicleService;

        //Private fields
        private IIgnitionController _ignitionKey;
        private IEngine _engine;
        private PlayingAudioId _currentEvent;
        /// <summary>
        /// True while the starter sound is playing, so Motor_In starts only once per ignition
        /// attempt.
        /// </summary>
        private bool isIgniting = false;

        [SerializeField]
        private AnimationCurve rpmToVolumeCurve;

        /// <summary>
        /// Starts true, so an engine that is already running on the first update still plays
        /// Motor_On once.
        /// </summary>
        private bool _wasStopped = true;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _currentEvent, true);
        }

        protected override void UpdateManager()
        {
            // Mathf.InverseLerp clamps to 0–1: with MinRpm 800, MaxRpm 2400 and Rpm 1600 the
            // result is 0.5, and any rpm below 800 gives 0, before rpmToVolumeCurve shapes the
            // value.
            var normalizedRPM = Mathf.InverseLerp(_engine.MinRpm,
                                                  _engine.MaxRpm,
                                                  _engine.Rpm());

            var volumeLevel = rpmToVolumeCurve.Evaluate(normalizedRPM);

            SetValue(AudioConstants.Parameters.Rpm,
                     volumeLevel);

            if (_engine.IsWorking())
            {
                if (_wasStopped)
                {
                    PlayEvent(AudioConstants.Event.Motor_On, _vehicleService.MainVehicle.Model3D);
                }

                _wasStopped = false;
            }
            else
            {
                if (!_wasStopped)
                {
                    PlayEvent(AudioConstants.Event.Motor_Off, _vehicleService.MainVehicle.Model3D);
                }

                _wasStopped = true;
            }

            // The starter sound runs only while the key is at Ignite, the engine is not yet
            // running and the key is not blocked; as soon as the engine starts or the key leaves
            // Ignite, the sound is stopped.
            if (_ignitionKey.KeyStatus == IgnitionState.Ignite &&
                       !_engine.IsWorking() &&
                       !_ignitionKey.IsBlocked)
            {
                if (!isIgniting)
                {
                    _currentEvent = PlayEvent(AudioConstants.Event.Motor_In,
                                                    _vehicleService.MainVehicle.Model3D);
                    isIgniting = true;
                }
            }
            else
            {
                StopEvent(_currentEvent, true);
                isIgniting = false;
            }
        }

        private void OnVehicleReady()
        {
            _ignitionKey = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();            
        }
    }
}
