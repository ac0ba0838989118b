/*
 * Plays a brake sound when the dumper brakes hard at speed or applies the emergency brake, with
 * the volume scaled by speed. The components are fetched once the vehicle service is ready. Before
 * that, or while the engine is off, Update returns early. PlayAudioSource starts only a silent
 * source, so the volume is fixed when playback begins.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class DumperBrakesAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;
        private IDumperBrakes _dumperBrakes;

        private IEngine _engine;
        public AudioSource serviceBrakeAudio;

        protected override void InitManager()
        {
            if (_vehicleService.IsServiceReady)
            {
                InitializeAudioManager();
            }
            else
            {
                _vehicleService.OnServiceReady += OnVehicleServiceReady;
            }

            serviceBrakeAudio.enabled = true;
        }

        private void OnVehicleServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;

            InitializeAudioManager();
        }

        private void InitializeAudioManager()
        {
            _dumperBrakes = _vehicleService.MainVehicle.GetComponentInVehicle<IDumperBrakes>();
            _engine = _vehicleService.MainVehicle.GetComponentInVehicle<IEngine>();

            transform.SetParent(_vehicleService.MainVehicle.Model3D.transform);
            transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        }

        private void Update()
        {
            if (_engine == null || !_engine.IsWorking())
            {
                return;
            }

            CheckBrakes();
        }

        protected override void FinalizeManager()
        {
            if (serviceBrakeAudio)
            {
                serviceBrakeAudio.enabled = false;
            }
        }

        private void CheckBrakes()
        {
            var speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();
            // The service brake counts only above 0.8 and beyond 3 km/h in either direction, while
            // any emergency brake value above zero triggers the sound whatever the speed.
            if (((speed > 3f || speed < -3f) && _dumperBrakes.ServiceBrake > 0.8f) || _dumperBrakes.EmergencyBrake > 0f)
            {
                // The absolute speed is mapped from the 3–70 km/h range onto 0–1, so 36.5 km/h
                // gives 0.5 if the mapping is linear.
                var volume = MathUtils.Scale(Mathf.Abs(speed), 3f, 70f, 0f, 1f);
                PlayAudioSource(serviceBrakeAudio, volume);
            }
        }

        private void PlayAudioSource(AudioSource audioSource, float volume)
        {
            //If it is playing return
            if (audioSource.isPlaying)
            {
                return;
            }

            //Otherwise don't double audio
            StopAudioSources();
            audioSource.Play();
            audioSource.volume = volume;
        }

        private void StopAudioSources()
        {
            serviceBrakeAudio.Stop();
        }
    }
}
