/*
 * Plays a warning sound for the brake assistant's ORANGE and RED modes and silences both sources
 * for every other mode. Setup waits for the vehicle service if needed, attaches the manager under
 * the vehicle model, finds the interior brake assistant device and subscribes to its mode event.
 * The handler is also called once with the current mode, so the sound matches the device from the
 * start. Each play stops both sources first, so at most one warning sounds at a time.
 */
using System;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BrakeAssistantAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;

        public AudioSource audioSourceOrange;
        public AudioSource audioSourceRed;

        private IBrakeAssistantDevice _brakeAssistantDevice;

        protected override void InitManager()
        {
            if (vehicleService.IsServiceReady)
            {
                SubscribeToBrakeAssistantDevice();
            }
            else
            {
                vehicleService.OnServiceReady += OnVehicleServiceReady;
            }

            audioSourceOrange.enabled = true;
            audioSourceRed.enabled = true;
        }

        private void OnVehicleServiceReady(IService service)
        {
            vehicleService.OnServiceReady -= OnVehicleServiceReady;
            SubscribeToBrakeAssistantDevice();
        }

        private void SubscribeToBrakeAssistantDevice()
        {
            transform.SetParent(vehicleService.MainVehicle.Model3D.transform);
            transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

            _brakeAssistantDevice = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IBrakeAssistantDevice>();

            // A vehicle without a brake assistant device has nothing to listen to, so the manager
            // destroys its own GameObject instead of subscribing.
            if (_brakeAssistantDevice == null)
            {
                Destroy(gameObject);
                return;
            }

            _brakeAssistantDevice.OnBrakeAssitantMode += OnBrakeAssitantMode;
            // This direct call makes the audio match the mode the device is already in, without
            // waiting for the next event.
            OnBrakeAssitantMode(_brakeAssistantDevice.CurrentMode);
        }

        protected override void FinalizeManager()
        {
            if (audioSourceOrange)
            {
                audioSourceOrange.enabled = false;
            }

            if (audioSourceRed)
            {
                audioSourceRed.enabled = false;
            }

            // Unsubscribing stops the device from calling a finalized manager. The check covers
            // the case where setup never found a device or never ran.
            if (ObjectUtil.IsNotNull(_brakeAssistantDevice))
            {
                _brakeAssistantDevice.OnBrakeAssitantMode -= OnBrakeAssitantMode;
            }
        }

        private void OnBrakeAssitantMode(BrakeAssistantDevice.Mode mode)
        {
            switch (mode)
            {
                case BrakeAssistantDevice.Mode.DEFAULT:
                    StopAudioSources();
                    return;
                case BrakeAssistantDevice.Mode.GREEN:
                    StopAudioSources();
                    return;
                case BrakeAssistantDevice.Mode.YELLOW:
                    StopAudioSources();
                    return;
                case BrakeAssistantDevice.Mode.ORANGE:
                    PlayAudioSource(audioSourceOrange);
                    return;
                case BrakeAssistantDevice.Mode.RED:
                    PlayAudioSource(audioSourceRed);
                    return;
                default:
                    // Any mode outside the five handled values throws, so a new value in
                    // BrakeAssistantDevice.Mode needs its own case here.
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        /// <summary>
        /// Stopping both sources first means a switch from ORANGE to RED, or back, never leaves the
        /// previous warning sounding.
        /// </summary>
        private void PlayAudioSource(AudioSource audioSource)
        {
            StopAudioSources();
            audioSource.Play();
        }

        private void StopAudioSources()
        {
            audioSourceOrange.Stop();
            audioSourceRed.Stop();
        }
    }
}
