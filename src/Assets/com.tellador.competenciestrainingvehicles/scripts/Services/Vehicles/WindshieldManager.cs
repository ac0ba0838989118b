/*
 * Chooses and drives the rain-on-glass effect for the main vehicle. Inject stores the services;
 * for the environment and vehicle services it either runs their ready handler at once or
 * subscribes it to OnServiceReady. Vehicle readiness calls Init. Init detects the glass shader
 * from the body renderer's materials, with the result held statically and shared by all instances,
 * and then builds the matching GlassHelper. Environment readiness subscribes to weather and
 * intensity events. Every weather, intensity or ceiling change sends the current weather to the
 * helper. Dispose drops the weather subscriptions and clears the static detection flag.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Vehicles
{
    public class WindshieldManager : MonoBehaviour, IWindshield
    {
        /// <summary>
        /// Init maps SMK to SMKGlassHelper, AMP to CustomGlassHelper and Windshield3 to
        /// WindshieldHelper.
        /// </summary>
        public enum ShaderType
        {
            SMK,
            AMP,
            Windshield3
        }

        private IEnvironmentService _environmentService;
        private VehicleDynamics.IVehicleService _vehicleService;

        private GlassHelper _glassHelper;
        private EnvironmentSetting _setting;

        private global::Perception.IVehiclePerceptionController _vehiclePerceptionController;

        public WindshieldConfig _windshieldConfig;

        private Renderer _vehicleSkinnedMesh;
        private PiecesParentDescriptor piecesParentDescriptor;

        /// <summary>
        /// These are used as case-insensitive regular expressions that can match anywhere in
        /// shader.name, so any shader name containing one of these paths counts.
        /// </summary>
        private const string RegularExpression = @"CustomShaders/Vehicles/SMKGlass";
        private const string RegularExpressionAmp = @"CustomShaders/Vehicles/Glass";
        private const string RegularExpressionRainyGlass = @"CustomShaders/Vehicles/Windshield";
        /// <summary>
        /// Static, like ShaderImpl: once one renderer's shader is detected, every instance reuses
        /// the result until Dispose clears this flag.
        /// </summary>
        private static bool _materialInitialized;

        public static bool EnabledAmplify { get; private set; }
        public static ShaderType ShaderImpl { get; private set; }

        public GlassHelper GlassHelper => _glassHelper;

        public WindshieldConfig WindshieldConfig => _windshieldConfig;

        /// <summary>
        /// The environment service is handled first. So if both services are already ready,
        /// OnVehicleServiceReady finds the environment ready and applies the current weather at
        /// once.
        /// </summary>
        [Inject]
        void Inject(IEnvironmentService environmentService, VehicleDynamics.IVehicleService vehicleService, IConfiguration configuration)
        {
            _environmentService = environmentService;
            _vehicleService = vehicleService;
            _setting = configuration.GetSetting<EnvironmentSetting>();

            if (_environmentService.IsServiceReady)
            {
                // Called directly with null; neither handler reads its argument.
                this.OnEnvironmentServiceReady(null);
            }
            else
            {
                _environmentService.OnServiceReady += this.OnEnvironmentServiceReady;
            }


            if (((IService)_vehicleService).IsServiceReady)
            {
                this.OnVehicleServiceReady(null);
            }
            else
            {
                ((IService)_vehicleService).OnServiceReady += this.OnVehicleServiceReady;
            }
        }

        /// <summary>
        /// Init runs before the weather is applied so that a helper exists. Without a perception
        /// controller, no ceiling changes are tracked.
        /// </summary>
        private void OnVehicleServiceReady(IService service)
        {
            Init(_vehicleService.MainVehicle.Model3D);
            if (_environmentService.IsServiceReady)
                this.OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
            if (this._vehicleService.MainVehicle.PerceptionController == null)
                return;

            this._vehiclePerceptionController = this._vehicleService.MainVehicle.PerceptionController;
            this._vehiclePerceptionController.OnCeilingChanged += this.OnCeilingChanged;
        }


        /// <summary>
        /// A true argument turns rain fall off; the current weather is then sent again so the
        /// helper reflects the new state.
        /// </summary>
        private void OnCeilingChanged(bool b)
        {
            GlassHelper.RainFallAllowed = !b;

            this.OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
        }

        private void OnEnvironmentServiceReady(IService service)
        {
            _environmentService.OnWeather += this.OnWeather;
            _environmentService.OnIntensity += this.OnIntensity;
            this.OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
        }

        /// <summary>
        /// Makes Init one-shot per instance; Dispose does not reset it, so the helper is not
        /// rebuilt afterwards.
        /// </summary>
        bool _initialized;

        /// <summary>
        /// The renderer comes from VehicleMeshDescriptor and is replaced by
        /// PiecesParentDescriptor.body's Renderer when that component exists. The detection result
        /// is not checked: if no material matches, ShaderImpl keeps its last value, initially SMK,
        /// and that helper is built.
        /// </summary>
        public void Init(GameObject model)
        {
            if (_initialized) return;

            _vehicleSkinnedMesh = model.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh;
            piecesParentDescriptor = model.GetComponent<PiecesParentDescriptor>();
            if (piecesParentDescriptor != null)
                _vehicleSkinnedMesh = piecesParentDescriptor.body.GetComponent<Renderer>();

            GetGlassMaterial(_vehicleSkinnedMesh);

            switch (ShaderImpl)
            {
                case ShaderType.SMK:
                    this._glassHelper = new SMKGlassHelper(
                        this._environmentService,
                        this.gameObject,
                        this._vehicleSkinnedMesh,
                        this._setting);
                    break;
                case ShaderType.AMP:
                    this._glassHelper = new CustomGlassHelper(
                        this._environmentService,
                        this.gameObject,
                        this._vehicleSkinnedMesh,
                        this._setting);
                    break;
                case ShaderType.Windshield3:
                    // Only this helper takes the WindshieldConfig asset, and it does not take the
                    // GameObject.
                    this._glassHelper = new WindshieldHelper(
                        this._environmentService,
                        this._vehicleSkinnedMesh,
                        this._setting,
                        this.WindshieldConfig);
                    break;
            }
            _initialized = true;
        }

        void OnWeather(TWeather weather)
        {
            this.GlassHelper?.OnWeather(weather);
        }

        /// <summary>
        /// The new intensity is not passed on; the helper gets the current weather again instead.
        /// </summary>
        private void OnIntensity(TIntensity value)
        {
            this.GlassHelper?.OnWeather(this._environmentService.EnvironmentConfig.CurrentWeather);
        }

        /// <summary>
        /// Requires Init to have built a helper, since GlassHelper is called without a null check.
        /// Clearing the static flag makes the next Init detect the shader anew.
        /// </summary>
        public void Dispose()
        {
            _materialInitialized = false;
            this._environmentService.OnWeather -= this.OnWeather;
            this._environmentService.OnIntensity -= this.OnIntensity;

            this.GlassHelper.DisabledOnWeather();
            _glassHelper = null;
        }

        public void SetInteriorGlassState(GLASS_STATE glassState)
        {
            this.GlassHelper.SetInteriorGlassState(glassState);
        }

        /// <summary>
        /// Detects which glass shader the renderer's materials use and stores it in ShaderImpl.
        /// </summary>
        public static bool GetGlassMaterial(Renderer meshRenderer)
        {
            // Materials are checked in order, and within each one SMK is tested before AMP and AMP
            // before Windshield3; the first hit sets ShaderImpl and returns true. Null materials
            // are logged and skipped, and with no match the method returns false and leaves
            // ShaderImpl unchanged. Any exception, for example from a null renderer, is logged
            // with the renderer as context and rethrown.
            if (_materialInitialized)
                return _materialInitialized;

            try
            {
                Regex reg = new Regex(RegularExpression, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Regex regAMP = new Regex(RegularExpressionAmp, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Regex regRainyGlass =
                    new Regex(RegularExpressionRainyGlass, RegexOptions.Singleline | RegexOptions.IgnoreCase);

                foreach (var material in meshRenderer.sharedMaterials)
                {
                    if (ObjectUtil.IsNull(material))
                    {
                        Debug.LogError("Hay materiales nulos en " + meshRenderer.name);
                        continue;
                    }

                    if (reg.Match(material.shader.name).Success)
                    {
                        _materialInitialized = true;
                        ShaderImpl = ShaderType.SMK;
                        return _materialInitialized;
                    }

                    if (regAMP.Match(material.shader.name).Success)
                    {
                        _materialInitialized = true;
                        ShaderImpl = ShaderType.AMP;
                        return _materialInitialized;
                    }

                    if (regRainyGlass.Match(material.shader.name).Success)
                    {
                        _materialInitialized = true;
                        ShaderImpl = ShaderType.Windshield3;
                        return _materialInitialized;
                    }
                }

                return _materialInitialized;
            }
            catch (Exception e)
            {
                Debug.LogException(e, meshRenderer);
                throw;
            }
        }
    }
}
