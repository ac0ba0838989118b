/*
 * Plays the shovel-scraping AudioSource while the wheel loader's engine runs, the vehicle moves
 * and the shovel touches the height field, and stops it otherwise. InitManager fetches the
 * vehicle's collision, engine and wheel-loader components, either at once or when the vehicle
 * service reports ready. Until then _engine stays null and Update does nothing. Each frame Update
 * checks the engine state, CheckShovelWithFloorCollision chooses between playing and stopping, and
 * PlayAudioSource never restarts a source that is already playing.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class AGXWheelLoaderShovelAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private AGXCollisionWithHeightField _collision;
        private IEngine _engine;

        private IWheelLoaderAGX _wheelLoaderAGX;

        public AudioSource shovelWithFloorAudio;

        /// <summary>
        /// When the service is not ready, the handler is subscribed and removes itself on its first
        /// call, so InitializeAudioManager runs once on either path.
        /// </summary>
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

            shovelWithFloorAudio.enabled = true;
        }

        private void OnVehicleServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;

            InitializeAudioManager();
        }

        private void InitializeAudioManager()
        {
            _collision = _vehicleService.MainVehicle.GetComponentInVehicle<AGXCollisionWithHeightField>();
            _wheelLoaderAGX = _vehicleService.MainVehicle.GetComponentInVehicle<IWheelLoaderAGX>();
            _engine = _vehicleService.MainVehicle.GetComponentInVehicle<IEngine>();

            // Reparenting under the vehicle model makes the source move with it; the next line
            // then sets the world position and rotation to the origin and identity.
            transform.SetParent(_vehicleService.MainVehicle.Model3D.transform);
            transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        }

        private void Update()
        {
            // _engine is null until InitializeAudioManager has run, so frames before the vehicle
            // service is ready are skipped.
            if (_engine == null)
            {
                return;
            }

            if (_engine.IsWorking())
            {
                CheckShovelWithFloorCollision();
            }
            else
            {
                if (shovelWithFloorAudio.isPlaying)
                {
                    StopAudioSources();
                }
            }
        }

        protected override void FinalizeManager()
        {
            if (shovelWithFloorAudio)
            {
                shovelWithFloorAudio.enabled = false;
            }
        }

        private void CheckShovelWithFloorCollision()
        {
            // Any nonzero speed counts as moving, forward or reverse. For example, -2 km/h with
            // the shovel in contact plays the sound, while 0 km/h stops it even when the shovel is
            // in contact.
            var speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();

            //Check if the vehicle is moving and the shovel is in contact with the height field
            if ((speed > 0f || speed < 0f))
            {
                if (_collision.inContact)
                {
                    PlayAudioSource(shovelWithFloorAudio, 1f);
                    return;
                }
            }

            StopAudioSources();
        }

        /// <summary>
        /// A source that is already playing is left alone, so the volume is applied only when
        /// playback starts.
        /// </summary>
        private void PlayAudioSource(AudioSource audioSource, float volume)
        {
            //If it is playing return
            if (audioSource.isPlaying)
            {
                return;
            }

            //Otherwise don't double audio
            audioSource.Play();
            audioSource.volume = volume;
        }

        private void StopAudioSources()
        {
            shovelWithFloorAudio.Stop();
        }
    }
}
