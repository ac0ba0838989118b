/*
 * Uses the same checks, network spawn and day/weather gating as the single-system dust component.
 * The difference is that the prefab's direct children each carry a ParticleSystem, and they are
 * started and stopped together with Play and Stop. isPlaying records the group state, so Play and
 * Stop are issued only when the state changes rather than every frame. Speed is compared as an
 * absolute value, so reversing raises dust too. An environment update that authorises dust starts
 * the systems at once whatever the speed, and the next OnUpdate stops them if the vehicle is below
 * SpeedLimit.
 */
using System.Collections.Generic;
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
    public class MultiDustParticleComponent : BaseVehicleComponent
    {
        [Inject] private IEnvironmentService _environmentService;
        [Inject] private IConfiguration _configuration;
        [Inject] private IVehicleService _vehicleService;
        [Inject] private IGameObjectCreationService _gameObjectCreationService;

        /// <summary>
        /// Prefab whose direct children hold the particle systems; if it is unassigned, Init
        /// destroys the component.
        /// </summary>
        public GameObject _particleGO;

        /// <summary>
        /// One entry per direct child of the spawned object, in child order; the list is empty
        /// until OnNetSpawn runs.
        /// </summary>
        List<ParticleSystem> _particleSystemsInstantiated = new List<ParticleSystem>();

        private VehicleBase _vehicleBase;
        private DustParticleDescriptor _dustParticleDescriptor;

        const float SpeedLimit = 0.8333f;

        bool _emissionAuthorized = false;
        bool _haveToDestroy = false;
        /// <summary>
        /// True after Play was last issued to the group and false after Stop; starts false because
        /// OnNetSpawn stops every system.
        /// </summary>
        bool isPlaying;


        public override void Init()
        {
            CheckParticleGO();
            CheckFloor();
            CheckPivot();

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

        void CheckParticleGO()
        {
            if (ObjectUtil.IsNull(_particleGO))
            {
                _haveToDestroy = true;
                DestroyImmediate(this);
            }
        }

        void CheckFloor()
        {
            var floor = _configuration.GetSetting<BasicScenerySetting>();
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
            _gameObjectCreationService.NetCreate(_particleGO.gameObject, OnNetSpawn);
        }

        void OnNetSpawn(GameObject obj)
        {
            // Iterating the transform visits only direct children, so systems on the root or
            // deeper down are not collected.
            foreach (Transform child in obj.transform)
            {
                _particleSystemsInstantiated.Add(child.GetComponent<ParticleSystem>());
            }

            foreach (var particle in _particleSystemsInstantiated)
            {
                // Stopping straight after spawning keeps every system silent until OnUpdate or an
                // environment update calls Play.
                particle.Stop();
            }

            obj.gameObject.transform.SetParent(_dustParticleDescriptor.particlePivot);
            obj.gameObject.transform.ResetLocalTransform();
            obj.gameObject.SetActive(true);
        }

        public override void OnUpdate()
        {
            if (!_emissionAuthorized || _haveToDestroy)
                return;

            // Trace: speed -2 gives |2| > 0.8333 while not playing, so all systems play and
            // isPlaying becomes true; a later speed of 0.5 falls to the branch below and stops
            // them.
            if (Mathf.Abs(_vehicleBase.speed) > SpeedLimit && isPlaying == false)
            {
                foreach (var particle in _particleSystemsInstantiated)
                {
                    particle.Play();
                }

                isPlaying = true;
            }
            else if (Mathf.Abs(_vehicleBase.speed) <= SpeedLimit && isPlaying == true)
            {
                foreach (var particle in _particleSystemsInstantiated)
                {
                    particle.Stop();
                }

                isPlaying = false;
            }
        }

        void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            if (environmentConfiguration.CurrentDaytime != EnvironmentParams.TDaytime.NIGHT)
            {
                if (environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.CLEAR ||
                    environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.CLOUDY)
                {
                    _emissionAuthorized = true;

                    // Starts the systems immediately on authorisation; if the vehicle is slow, the
                    // next OnUpdate stops them again.
                    if (isPlaying == false)
                    {
                        foreach (var particle in _particleSystemsInstantiated)
                        {
                            particle.Play();
                        }

                        isPlaying = true;
                    }

                    return;
                }
            }

            // Withdrawing authorisation stops the systems here, because OnUpdate returns early
            // from now on and would never stop them.
            _emissionAuthorized = false;
            if (isPlaying == true)
            {
                foreach (var particle in _particleSystemsInstantiated)
                {
                    particle.Stop();
                }

                isPlaying = false;
            }
        }
    }
}
