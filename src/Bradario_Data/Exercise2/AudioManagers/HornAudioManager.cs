/*
 * Plays Horn_On when the horn button is pressed and Horn_Off when it is released. The input
 * subscriptions are set up in InitManager and removed in FinalizeManager.
 */
using Zenject;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class HornAudioManager : BaseAudioManager
    {
        private const int HornButtonId = 33;

        private IVehicleService _vehicleService;
        private IInputService _inputService;

        private PlayingAudioId _horn;

        /// <summary>
        /// Dependencies arrive through this injected method rather than through injected fields.
        /// </summary>
        [Inject]
        public void Construct(IVehicleService vehicleService,
                              IInputService inputService)
        {
            _vehicleService = vehicleService;
            _inputService = inputService;
        }

        protected override void InitManager()
        {
            // With no input service, the horn is never subscribed and stays silent.
            if (_inputService.IsNull())
            {
                return;
            }

            _inputService.SubscribeButtonPressed(HornActive, HornButtonId);
            _inputService.SubscribeButtonReleased(HornInactive, HornButtonId);
        }

        private void HornActive(InputEventData obj)
        {
            _horn = PlayEvent(AudioConstants.Event.Horn_On, _vehicleService.MainVehicle.Model3D);
        }

        private void HornInactive(InputEventData obj)
        {
            // The release sound's handle replaces the press handle, so FinalizeManager stops
            // whichever of the two sounds was played most recently.
            _horn = PlayEvent(AudioConstants.Event.Horn_Off, _vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _horn, true);
            _inputService.UnsubscribeButtonPressed(HornActive, HornButtonId);
            _inputService.UnsubscribeButtonReleased(HornInactive, HornButtonId);
            base.FinalizeManager();
        }
    }
}
