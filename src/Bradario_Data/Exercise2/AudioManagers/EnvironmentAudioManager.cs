/*
 * Drives the weather, tunnel and aquaplaning sounds from the environment service's current
 * configuration. InitManager builds a table from modifier type and intensity to a weather switch,
 * hooks the environment, camera-ceiling and spawn events, and finishes setup either at once or
 * when the environment service reports ready. Each configuration change, and each exit from a
 * roofed area, re-runs OnEnvConfiguration. That method picks one switch through
 * GetCurrentEnvironment and starts Weather_On, or plays Weather_Off when nothing applies or the
 * vehicle is under a roof. isInsideTunnel is the state shared between the ceiling handlers and
 * that evaluation, and every frame the vehicle speed feeds the aquaplaning parameter.
 */
using System.Collections.Generic;
using System.Linq;
using AudioManagerNamespace;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.Utils.Debugging;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class EnvironmentAudioManager : BaseAudioManager
    {
        //Services
        [Inject] private IEnvironmentService environmentService;
        [Inject] private IVehicleService vehicleService;
        [Inject] private ICoroutineService coroutineService;
        [Inject] private IAWSCameraService cameraService;
        [Inject] private ISceneryService _sceneryService;
        [Inject] private IConfiguration _configuration;
        [Inject] private IContextService contextService;

        /// <summary>
        /// Maps each modifier type to a list indexed by the configuration's CurrentIntensity cast
        /// to int; each entry is the weather switch for that intensity, or None_ where that
        /// modifier has no weather sound at that level.
        /// </summary>
        private Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>> environmentSwitchs;
        //Events
        private PlayingAudioId env;
        /// <summary>
        /// Handle of the looping aquaplaning sound; it is null-checked so OnEnvConfiguration starts
        /// it only once while the aquaplaning modifier stays applied.
        /// </summary>
        private PlayingAudioId aquaplaning;
        /// <summary>
        /// Set by the ceiling handlers; while it is true, OnEnvConfiguration plays Weather_Off
        /// instead of starting the weather, so a configuration change inside a tunnel stays silent.
        /// </summary>
        private bool isInsideTunnel;
        private IVehicle vehicle;
        /// <summary>
        /// Read once from configuration in InitManager and pushed as the WeatherVolume parameter
        /// each time the weather sound starts.
        /// </summary>
        private float _weatherVolume;

        protected override void InitManager()
        {
            // This call must run before the event subscriptions below, because every handler path
            // reaches GetCurrentEnvironment, which indexes this table.
            InitEnvironmentSwitchs();
            environmentService.OnEnvConfiguration += OnEnvConfiguration;
            cameraService.OnCeilingChanged += OnCeilingChanged;
            // A completed spawn is treated as leaving any tunnel: the flag is reset, the weather
            // is re-evaluated and the Tunnel_Out state is set.
            vehicleService.OnCompletedSpawn += OnExitTunnel;

            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform,
                                                                       transform);
            vehicle = vehicleService.MainVehicle.Dynamics;

            _configuration.TryGetValue("Configuration_WeatherVolume", out _weatherVolume);

            // If the environment service is already ready, setup finishes at once; otherwise it
            // waits for OnServiceReady, and FinishInitialization tells the two cases apart by its
            // argument.
            if (environmentService.IsServiceReady)
            {
                FinishInitialization(null);
            }
            else
            {
                environmentService.OnServiceReady += FinishInitialization;
            }
        }

        protected override void UpdateManager()
        {
            // The speed in km/h is passed to MathUtils.Scale with the ranges 0–100 and 0–1 and
            // written to the Aquaplaning parameter every frame, whether or not the aquaplaning
            // sound is playing.
            float aquaplaningForce = MathUtils.Scale(vehicle.VehicleRigidbody.SpeedInKilometersPerHour(),
                                                     0f,
                                                     100f,
                                                     0f,
                                                     1f);
            SetValue(AudioConstants.Parameters.Aquaplaning, aquaplaningForce);
        }

        private void FinishInitialization(IService service)
        {
            // A non-null argument means the call came from OnServiceReady, so that subscription is
            // removed; the direct call from InitManager passes null because it never subscribed.
            if (service != null)
            {
                environmentService.OnServiceReady -= FinishInitialization;
            }

            OnEnvConfiguration(environmentService.EnvironmentConfig);
           
            // Setup starts outside a tunnel; OnCeilingChanged moves the state to Tunnel_In later.
            SetState(AudioConstants.State.Tunnel_Out);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref env, true);
            PlayEvent(AudioConstants.Event.Weather_Off, gameObject);

            environmentService.OnEnvConfiguration -= OnEnvConfiguration;
            environmentSwitchs?.Clear();
            environmentSwitchs = null;
            cameraService.OnCeilingChanged -= OnCeilingChanged;
            vehicleService.OnCompletedSpawn -= OnExitTunnel;
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            // The method reads environmentService.EnvironmentConfig rather than its argument,
            // which lets FinishInitialization and OnExitTunnel call it and get the service's
            // current value.
            var currentEnv = GetCurrentEnvironment();

            if (currentEnv == AudioConstants.Switch.None_ || isInsideTunnel)
            {
                PlayEvent(AudioConstants.Event.Weather_Off, gameObject);
            }
            else
            {
                SetSwitch(currentEnv, gameObject);
                // The previous weather instance is stopped before the new one starts, so env holds
                // one running Weather_On at a time.
                StopEvent(ref env, true);
                env = PlayEvent(AudioConstants.Event.Weather_On, gameObject);
                SetValue(AudioConstants.Parameters.WeatherVolume, _weatherVolume);
            }

            // Aquaplaning is tracked apart from the weather switch: it runs whenever an
            // AquaplaningModifier is applied, inside a tunnel or not.
            if (environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier => modifier is AquaplaningModifier))
            {
                if (aquaplaning.IsNull())
                {
                    aquaplaning = PlayEvent(AudioConstants.Event.Aquaplaning, gameObject);
                }
            }
            else
            {
                StopEvent(ref aquaplaning, true);
            }
        }

        private void OnCeilingChanged(bool isRoofed)
        {
            if (isRoofed)
            {
                OnEnterTunnel();
            }
            else
            {
                OnExitTunnel();
            }
        }
        
        private void OnEnterTunnel()
        {
            isInsideTunnel = true;
            StopEvent(ref env, true);
            PlayEvent(AudioConstants.Event.Weather_Off, gameObject);
            SetState(AudioConstants.State.Tunnel_In);
        }

        private void OnExitTunnel()
        {
            isInsideTunnel = false;
            OnEnvConfiguration(environmentService.EnvironmentConfig);
            SetState(AudioConstants.State.Tunnel_Out);
        }
        
        private AudioGroupID GetCurrentEnvironment()
        {
            AudioGroupID audioGroupID = AudioConstants.Switch.None_;
            foreach (var modifier in environmentService.EnvironmentConfig.ModifiersApplied)
            {
                // When several applied modifiers have a sound at the current intensity, the last
                // one in ModifiersApplied wins. Example: RAINY then SNOW applied at intensity 2
                // gives Weather_Snow_Mid, while SUNNY alone at any intensity leaves None_. An
                // intensity outside 0–3 or a modifier type missing from the table makes the
                // indexing throw.
                if (environmentSwitchs[modifier.ModifierType][(int) environmentService.EnvironmentConfig.CurrentIntensity] != AudioConstants.Switch.None_)
                {
                    audioGroupID = environmentSwitchs[modifier.ModifierType]
                    [(int) environmentService.EnvironmentConfig.CurrentIntensity];
                }
            }
            return audioGroupID;
        }

        private void InitEnvironmentSwitchs()
        {
            environmentSwitchs = new Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>>();
            // This one all-None_ list is shared by every modifier type without a weather sound, so
            // changing it would change all of them at once; only RAINY, HAIL and SNOW get their
            // own lists, and index 0 is silent in each of them.
            var list = new List<AudioGroupID>
            {
                AudioConstants.Switch.None_,
                AudioConstants.Switch.None_,
                AudioConstants.Switch.None_,
                AudioConstants.Switch.None_
            };

            environmentSwitchs.Add(EnvironmentParams.TModifiers.SUNNY, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.CLOUDY, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.RAINY,
                                   new List<AudioGroupID>
                                   {
                                       AudioConstants.Switch.None_,
                                       AudioConstants.Switch.Weather_Rain_Low,
                                       AudioConstants.Switch.Weather_Rain_Mid,
                                       AudioConstants.Switch.Weather_Rain_High
                                   });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.HAIL,
                                   new List<AudioGroupID>
                                   {
                                       AudioConstants.Switch.None_,
                                       AudioConstants.Switch.Weather_Hail_Low,
                                       AudioConstants.Switch.Weather_Hail_Mid,
                                       AudioConstants.Switch.Weather_Hail_High,
                                   });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.FOG, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.WIND, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.AQUAPLANING, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.OIL, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DEGRADED_ASPHALT, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY_ADHERENCE, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.SNOW,
                                   new List<AudioGroupID>
                                   {
                                       AudioConstants.Switch.None_,
                                       AudioConstants.Switch.Weather_Snow_Low,
                                       AudioConstants.Switch.Weather_Snow_Mid,
                                       AudioConstants.Switch.Weather_Snow_High
                                   });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.NONE, list);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DAYTIME, list);
        }
    }
}
