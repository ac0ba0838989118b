/*
 * Initializes the hardware settings: it records the monitor count as a screen-number setting,
 * loads the hardware XML config, and checks that a configured Simucube wheel is connected.
 * GlobalInitialization runs these steps in order and raises OnServiceReady only if the wheel check
 * passes. Monitor angle and driver distance are read from the injected configuration, which must
 * be a Configuration instance.
 */
using TellaDor;
using TellaDor.Configuration;
using UnityEngine;
using System;
using TellaDor.Services.ProductService;
using Zenject;

namespace TellaDor.Services.HardwareService
{
    /// <summary>
    /// Servicio de configuración hardware.
    /// </summary>
    public class HardwareService : IHardwareService, IGlobalService, IService, IConfigurationSettingsWritter
    {

        /// <summary>
        /// Injected by Zenject; the settings write and every monitor getter need it set before use.
        /// </summary>
        [Inject]
        IConfigurationWritable _configurationWritable = null;

        /// <summary>
        /// Created fresh on each GlobalInitialization and filled by LoadSettings before it is
        /// written.
        /// </summary>
        private IConfigurationSettings _configurationSettings = null;

        private const string ROOT_XML_TAG = "hardware";

        public string ServiceName
        {
            get { return this.GetType().ToString(); }
        }

        public bool IsServiceReady { get; private set; }

        public HardwareConfig HardwareConfig { get; private set; }

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Returns steering wheel current name.
        /// </summary>
        /// <returns>String with steering wheel name</returns>
        private string _steeringWheelName;
        public string SteeringWheelName { get { return _steeringWheelName; } private set { _steeringWheelName = value; } }

        /// <summary>
        /// Main Hardware service initialization.
        /// </summary>
        public void GlobalInitialization()
        {
            // Cargamos los settings
            _configurationSettings = new ConfigurationSettings();
            // Settings must be loaded before Write hands them to the configuration, and the
            // hardware config must exist before the wheel check reads it.
            this.LoadSettings();
            this.Write(_configurationSettings);
            this.CreateHardwareConfig();
            // A failed wheel check returns early, leaving IsServiceReady false and OnServiceReady
            // unraised.
            if (!CheckSteeringWheelConfig())
                return;

            this.FinishInitialization();
        }

        /// <summary>
        /// Inicializa un objeto de configuración hardware leyendo el fichero de configuración.
        /// Si el fichero no existe, crea una configuración vacía.
        /// </summary>
        /// <returns>void.</returns>
        private void CreateHardwareConfig()
        { 
            // The XML file sits in the folder above Application.dataPath.
            string currentEnvPath = Application.dataPath + "/../HardwareConfig.xml";
            this.HardwareConfig = TellaDor.Services.HardwareService.HardwareConfig.LoadConfigFile(currentEnvPath);
            
            // A missing file yields an empty config, so later lookups simply find nothing.
            if (this.HardwareConfig == null)
            {
                this.HardwareConfig = new HardwareConfig();
                Debug.LogWarning("No existe un fichero de configuración de hardware en la ruta: " + currentEnvPath);
            }
        }

        /// <summary>
        /// Check if steering wheeel is connected.
        /// </summary>
        /// <returns></returns>
        private bool CheckSteeringWheelConfig()
        {
            // Without a SteeringWheelType entry the name stays "default", which skips the Simucube
            // check.
            _steeringWheelName = "default";

            HardwareConfigParam deviceConfig;
            // HardwareConfig lowercases the key before looking it up.
            if (HardwareConfig.TryGetValue("SteeringWheelType", out deviceConfig))
                _steeringWheelName = deviceConfig.DeviceName;

            int simucubeIndexFound;
            // Failure is reported only when the name contains "Simucube" (case-sensitive), no
            // matching device is found, and OnServiceFailed has subscribers; with no subscribers
            // the method returns true.
            if (_steeringWheelName.Contains("Simucube") && !CheckSimucubeConnected(out simucubeIndexFound, _steeringWheelName) && ObjectUtil.IsNotNull(OnServiceFailed))
            {
                OnServiceFailed(this, 46, 0, "Simucube Failed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Revisa si el cubo de SimuCube está conectado al PC.
        /// </summary>
        /// <param name="simucubeDeviceIndex"></param>
        /// <param name="deviceName"></param>
        /// <returns>True si conectado, False si no lo está.</returns>
        private bool CheckSimucubeConnected(out int simucubeDeviceIndex, string deviceName)
        {
            // Stays 0 when no device matches.
            simucubeDeviceIndex = 0;

            // Devices check
            Debug.Log("---HardwareService. SteeringWheel Devices---");
            // If DIWrapperManager fails to initialize, the wheel counts as not connected.
            if (!VehiclePhysics.DIWrapperManager.Initialize())
            {
                Debug.LogError("HardwareService: DIWrapper.dll not found or couldn't be loaded. Component disabled.");
                return false;
            }

            int numDevices = VehiclePhysics.DIWrapper.GetNumDevices();
            Debug.Log(String.Format("NumDevices {0}", numDevices));
            for (int g = 0; g < numDevices; g++)
            {
                VehiclePhysics.DIDEVICEINSTANCE info;
                // A match needs the device instance name to equal the configured name exactly, and
                // the first matching index wins.
                if (VehiclePhysics.DIWrapper.GetDeviceInfo(g, out info) && info.instanceName == deviceName)
                {
                    simucubeDeviceIndex = g;
                    Debug.Log(String.Format("Device instance name: {0}. Device index: {1}.", info.instanceName, simucubeDeviceIndex));
                    return true;
                }
            }

            return false;
        }

        #region API

        /// <summary>
        /// Checks whether an XR device is present.
        /// </summary>
        /// <returns>True if an XR device is present.</returns>
        public bool IsVRActiveAndConnected()
        {
            return XRUtils.DeviceIsPresent();
        }

        public float GetMonitorsAngle()
        {
            // The cast throws if a different implementation was injected; unlike GetScreens, this
            // getter has no fallback.
            return ((TellaDor.Configuration.Configuration)_configurationWritable).GetFloatValue("Configuration_MonitorsAngle");
        }

        public float GetScreenDistanceFromDriver()
        {
            return  ((TellaDor.Configuration.Configuration)_configurationWritable).GetFloatValue("Configuration_DistanceFromDriver");
        }

        private void LoadSettings()
        {
            int numScreens = GetScreens();

            var screenNumberSetting = ScriptableObject.CreateInstance<ScreenNumberSetting>();
            // The monitor count is cast straight to the enum with no range check.
            screenNumberSetting.ScreenNumber = (ProductParams.TScreenNumber) numScreens;

            _configurationSettings.SetSetting(screenNumberSetting);
        }

        private int GetScreens()
        {
            try
            {
                // Any exception from the cast or the lookup is printed to the console and falls
                // back to 4 screens.
                return ((TellaDor.Configuration.Configuration)_configurationWritable).GetIntValue("Configuration_AvailableMonitors");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return 4;
            }
        }
        #endregion

        #region Métodos Privados

        /// <summary>
        /// Marca el servicio como listo y lo notifica.
        /// </summary>
        /// <returns>void.</returns>
        private void FinishInitialization()
        {
            // Set before the event fires, so handlers already see the service as ready.
            this.IsServiceReady = true;

            if (this.OnServiceReady != null)
                this.OnServiceReady(this);
        }

        #endregion

        public void Write(IConfigurationSettings configurationSettings)
        {
            // Passes this service as the writer along with the settings; this needs
            // _configurationWritable to be injected.
            _configurationWritable.Write(this, configurationSettings);
        }
    }
}
