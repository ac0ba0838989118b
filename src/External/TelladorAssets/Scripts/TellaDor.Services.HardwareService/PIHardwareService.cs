using TellaDor;
using UnityEngine;

namespace TellaDor.Services.HardwareService
{

    /// <summary>
    /// Servicio de configuración hardware.
    /// </summary>
    public partial class PIHardwareService : IHardwareService, IGlobalService, IService
    {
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
            // Unlike HardwareService, this writes no settings and runs no wheel check, so it
            // always reaches the ready state.
            this.CreateHardwareConfig();
            this.FinishInitialization();
        }

        /// <summary>
        /// Inicializa un objeto de configuración hardware leyendo el fichero de configuración.
        /// Si el fichero no existe, crea una configuración vacía.
        /// </summary>
        /// <returns>void.</returns>
        private void CreateHardwareConfig()
        { 
            // Looks for the same file one level above Application.dataPath; a missing file falls
            // back to an empty config.
            string currentEnvPath = Application.dataPath + "/../HardwareConfig.xml";
            this.HardwareConfig = TellaDor.Services.HardwareService.HardwareConfig.LoadConfigFile(currentEnvPath);
            
            if (this.HardwareConfig == null)
            {
                this.HardwareConfig = new HardwareConfig();
                Debug.LogWarning("No existe un fichero de configuración de hardware en la ruta: " + currentEnvPath);
            }

            // The wheel name is fixed to "default"; SteeringWheelType in the config is not read
            // here.
            _steeringWheelName = "default";
        }

        #region Métodos Privados

        /// <summary>
        /// Marca el servicio como listo y lo notifica.
        /// </summary>
        /// <returns>void.</returns>
        private void FinishInitialization()
        {
            // The ready flag is set before the event, so handlers already see IsServiceReady as
            // true.
            this.IsServiceReady = true;

            if(this.OnServiceReady != null)
                this.OnServiceReady(this);
        }

        #endregion
    }
}
