/*
 * Plays the Piloto_Error warning when a breakdown written to the data bus marks an engine failure
 * or a lack of fuel. The vehicle's engine is looked up once the vehicle is ready. Each bus write
 * rebuilds the two failure flags from scratch before deciding whether to start the sound.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.Services.Audio.Managers
{
    public class ErrorPanelAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;
        [Inject]
        protected IDataBusService databus;

        private int _keyState = -1;
        private IVehicle vehicle;
        private IEngine engine;
        private bool _isMotorFailure;
        private bool _isFuelFailure;
        /// <summary>
        /// Handle of the warning sound; the sound is started only while this handle is null, and it
        /// is stopped in FinalizeManager.
        /// </summary>
        private PlayingAudioId Failure;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
            if (databus.IsNotNull())
            {
                databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            }
        }

        private void OnVehicleReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Dropping the handle lets this write start a fresh warning even if an earlier one was
            // started.
            if (Failure.IsNotNull())
            {
                Failure = null;
            }
            // The flags are cleared on every write, so only the breakdown in this value counts; a
            // NoFuel write, for example, leaves _isMotorFailure false.
            _isFuelFailure = _isMotorFailure = false;
            if (dataBusObject.Value is Breakdown breakdown)
            {
                bool Broken = breakdown.IsBrokenDown;
                if (breakdown.Id == Id.EngineFailure)
                {
                    _isMotorFailure = Broken;
                }
                else if (breakdown.Id == Id.NoFuel)
                {
                    _isFuelFailure = Broken;
                }
                // The warning plays when the engine is running, or when _keyState is 0 and the
                // engine is not running; engine must have been set by OnVehicleReady before any
                // breakdown arrives.
                if (engine.IsWorking() || (_keyState == 0 && !engine.IsWorking()))
                {
                    if (_isMotorFailure || _isFuelFailure)
                    {
                        if (Failure.IsNull())
                        {
                            Failure = PlayEvent(AudioConstants.Event.Piloto_Error, vehicleService.MainVehicle.Model3D);
                        }
                    }
                }
            }
        }

        protected override void FinalizeManager()
        {
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            StopEvent(ref Failure, true);
        }
    }
}
