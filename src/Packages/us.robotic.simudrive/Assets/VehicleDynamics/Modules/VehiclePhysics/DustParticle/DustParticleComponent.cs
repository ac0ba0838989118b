/*
 * Spawns a dust particle effect under the vehicle's particle pivot and enables emission only while
 * the vehicle is faster than SpeedLimit in daytime with clear or cloudy weather. Init runs three
 * checks: a particle prefab must be assigned, the scenery must allow some ground and not be
 * asphalt, and the main vehicle must have a DustParticleDescriptor. Any failure destroys the
 * component and sets _haveToDestroy, which stops Init before spawning. Otherwise the prefab is
 * created through the network creation service, and its callback parents the copy to the pivot,
 * resets it and disables emission. Environment updates set _emissionAuthorized, and OnUpdate then
 * switches the emitter each frame using the VehicleBase taken in InjectDependencies.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Descriptors;
using UnityEngine;
using VehiclePhysics;
using Zenject;
using IConfiguration = TellaDor.Configuration.IConfiguration;


namespace VehicleDynamics
{
    public class DustParticleComponent : BaseVehicleComponent
    {
        [Inject] private IEnvironmentService _environmentService;
        [Inject] private IConfiguration _configuration;
        [Inject] private IVehicleService _vehicleService;
        [Inject] private IGameObjectCreationService _gameObjectCreationService;

        public ParticleSystem _particleSystem;

        private GameObject _particlePivot;
        private VehicleBase _vehicleBase;
        private DustParticleDescriptor _dustParticleDescriptor;

        /// <summary>
        /// Compared against the signed speed, so a negative speed such as reversing never enables
        /// emission.
        /// </summary>
        const float SpeedLimit = 0.8333f;
        float _initialSpeed;
        /// <summary>
        /// Stays false until an environment update arrives, so no dust appears before the first
        /// update.
        /// </summary>
        bool _emissionAuthorized = false;
        /// <summary>
        /// Set by any failed check; OnUpdate also tests it so a flagged component never touches the
        /// emitter.
        /// </summary>
        bool _haveToDestroy = false;
        /// <summary>
        /// Copy of the spawned system's emission module; setting enabled on it switches emission on
        /// the particle system itself. It is valid only after OnNetSpawn has run.
        /// </summary>
        ParticleSystem.EmissionModule _emitter;
        private ParticleSystem _particleSystemInstantiated;


        public override void Init()
        {
            CheckParticleSystem();
            CheckFloor();
            CheckPivot();

            // The checks only flag failure and destroy the component; this return keeps a failed
            // component from spawning the prefab or subscribing to environment events.
            if (_haveToDestroy)
            {
                return;
            }

            InstantiateSystem();

            _environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;
        }

        public override void InjectDependencies(IContainer container)
        {
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
        }

        void CheckParticleSystem()
        {
            if (ObjectUtil.IsNull(_particleSystem))
            {
                _haveToDestroy = true;
                DestroyImmediate(this);
            }
        }

        void CheckFloor()
        {
            var floor = _configuration.GetSetting<BasicScenerySetting>();
            // Dust is ruled out when the scenery allows no grounds at all or its ground type is
            // asphalt.
            if (floor.allowedGrounds.Length == 0 || floor.asphaltGround == AsphaltGroundType.ASPHALT)
            {
                _haveToDestroy = true;
                DestroyImmediate(this);
            }
        }
        
        void CheckPivot()
        {
            _dustParticleDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<DustParticleDescriptor>();

            if (_dustParticleDescriptor == null)
            {
                _haveToDestroy = true;
                DestroyImmediate(this);
            }
        }

        void InstantiateSystem()
        {
            // OnNetSpawn receives the created copy; until it runs, _emitter and
            // _particleSystemInstantiated are not set up.
            _gameObjectCreationService.NetCreate(_particleSystem.gameObject, OnNetSpawn);
        }

        void OnNetSpawn(GameObject obj)
        {
            _particleSystemInstantiated = obj.GetComponent<ParticleSystem>();
            // The copy is attached to the pivot the descriptor names, then its local transform is
            // reset so it sits exactly on that pivot.
            _particleSystemInstantiated.gameObject.transform.SetParent(_dustParticleDescriptor.particlePivot);
            _particleSystemInstantiated.gameObject.transform.ResetLocalTransform();
            _particleSystemInstantiated.gameObject.SetActive(true);

            _emitter = _particleSystemInstantiated.emission;
            // Emission starts off, so dust appears only once OnUpdate sees both authorisation and
            // enough speed.
            _emitter.enabled = false;

            _initialSpeed = _particleSystemInstantiated.main.startSpeed.constant;
        }

        public override void OnUpdate()
        {
            if (!_emissionAuthorized || _haveToDestroy)
                return;

            if (_vehicleBase.speed > SpeedLimit)
            {
                _emitter.enabled = true;
            }
            else
            {
                _emitter.enabled = false;
            }
        }

        void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            // Only non-night with clear or cloudy weather authorises dust; any other case, for
            // example daytime with different weather, turns the emitter off at once instead of
            // waiting for OnUpdate.
            if (environmentConfiguration.CurrentDaytime != EnvironmentParams.TDaytime.NIGHT)
            {
                if (environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.CLEAR ||
                    environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.CLOUDY)
                {
                    _emissionAuthorized = true;
                    return;
                }
            }

            _emissionAuthorized = false;
            _emitter.enabled = false;
        }
    }
}
