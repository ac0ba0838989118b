/*
 * Plays earth-shovel sounds on the vehicle model when the vehicle moves while the terrain
 * collision component reports contact. InitManager registers the vehicle-ready callback, which
 * stores the model that the sounds play on, and fetches the collision component directly. Each
 * update either starts the shovel-in event once, tracked by _earthShovelPlaying, or plays the two
 * off events and clears the flag so that the next contact starts the in-event again.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ContactSandAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;
        private float _inactivityOffset = 0.2f;


        private ExcavatorControl _controller;
        private IIgnitionController _ignitionController;
        private CCargoContainer[] _cargoContainers;

        private float _lastVariationTime = 0f;
        private float _lastPushingTime = 0f;
        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying = false;

        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying = false;

        private bool _earthShovelPlaying;

        private GameObject _model3D;

        private bool _sandPushing;

        private AGXCollisionWithTerrain _collisionWithTerrain;


        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            // The collision component is read here without waiting for the ready callback, so
            // UpdateManager needs the main vehicle to exist already at init time.
            _collisionWithTerrain = _vehicleService.MainVehicle.GetComponentInVehicle<AGXCollisionWithTerrain>();
        }

        private void OnVehicleReady()
        {
            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        protected override void UpdateManager()
        {
            var speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();

            // For example, -1.5 km/h with contact starts the in-event, while the same speed
            // without contact, or contact at 0 km/h, takes the else branch.
            if ((speed > 0f || speed < 0f) && _collisionWithTerrain.inContact)
            {
                if (!_earthShovelPlaying)
                {
                    PlayEvent(AudioConstants.Event.Sholve_In_On, _model3D);
                    _earthShovelPlaying = true;
                }
            }
            else
            {
                PlayEvent(AudioConstants.Event.Drop_Earth_Off, _model3D);
                PlayEvent(AudioConstants.Event.Sholve_InOut_Off, _model3D);
                _earthShovelPlaying = false;
            }
        }
    }
}
