using TellaDor.HUD;
using TellaDor.Services.Infraction;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
    /// <summary>
    /// The static info of a user vehicle of the database: its database entry and the data that its HUD panels read.
    /// </summary>
    public class UserVehicleHelper
    {
        /// <summary>
        /// Resources folder of the HUD data of the vehicles, one asset a vehicle named after its menu key.
        /// </summary>
        public const string HudDataFolder = "HUDVehicleData/";

        /// <summary>
        /// Resources folder of the telemetry settings: the ids sent to the Babel board (TelemetryToBabel) and the
        /// filter of the ids that a vehicle's telemetry holds, named after its menu key (none: all of them).
        /// </summary>
        public const string TelemetryFolder = "Telemetry/";

        /// <summary>
        /// Resources folder of the infraction filters: the infractions that apply to a vehicle, named after its menu
        /// key (none: the scenery's or the product's filter).
        /// </summary>
        public const string InfractionsFolder = "Infractions/";

        public UserVehicle UserVehicle { get; private set; }

        public HUDVehicleData HudData { get; private set; }

        public MotorVehicle MotorVehicle => UserVehicle?.motorVehicle;

        public TelemetryFilter TelemetryFilter { get; private set; }

        public TelemetryToBabel TelemetryToBabel { get; private set; }

        /// <summary>Resources folder of the vehicles' driving camera data, one asset a vehicle named after its menu key (none: the camera setting's own).</summary>
        public const string CameraDataFolder = "CameraVehicleData/";

        public TellaDor.CameraVehicleData CameraData { get; private set; }
        public InfractionFilter InfractionFilter { get; private set; }

        /// <summary>What the HUD shows of the vehicle, and its weight class (Resources, in the HUD data folder).</summary>
        public HUDConfigurationParametersData HudConfigurationParameters { get; private set; }

        /// <summary>
        /// Takes the user vehicle of that id from the user's data and the HUD data of its menu key (default HUD data
        /// when the vehicle has none of its own).
        /// </summary>
        public void Init(UserData userData, int id)
        {
            UserVehicle = userData.userVehicles.GetById(id);
            HudData = UserVehicle != null ? Resources.Load<HUDVehicleData>(HudDataFolder + UserVehicle.key) : null;
            if (HudData == null)
            {
                HudData = ScriptableObject.CreateInstance<HUDVehicleData>();
            }

            TelemetryFilter = UserVehicle != null ? Resources.Load<TelemetryFilter>(TelemetryFolder + UserVehicle.key) : null;
            TelemetryToBabel = Resources.Load<TelemetryToBabel>(TelemetryFolder + nameof(TelemetryToBabel));
            CameraData = UserVehicle != null ? Resources.Load<TellaDor.CameraVehicleData>(CameraDataFolder + UserVehicle.key) : null;
            HudConfigurationParameters = UserVehicle != null ? Resources.Load<HUDConfigurationParametersData>(HudDataFolder + UserVehicle.key + "Parameters") : null;
            if (HudConfigurationParameters == null)
            {
                HudConfigurationParameters = ScriptableObject.CreateInstance<HUDConfigurationParametersData>();
            }

            InfractionFilter = UserVehicle != null ? Resources.Load<InfractionFilter>(InfractionsFolder + UserVehicle.key) : null;
        }

        // What the machine has, as its HUD configuration parameters say (the menus show or hide the parameters by them).
        public bool HasSnowThickness() => HudConfigurationParameters.SnowThickness;
        public bool HasWindDirection() => HudConfigurationParameters.WindDirection;
        public bool HasWindIntensity() => HudConfigurationParameters.WindIntensity;
        public bool AllowableLoadType() => HudConfigurationParameters.AllowableLoadType;
        public bool AllowableLoadViscosity() => HudConfigurationParameters.AllowableLoadViscosity;
        public bool LongitudinalLoadPosition() => HudConfigurationParameters.LongitudinalLoadPosition;
        public bool LateralLoadPosition() => HudConfigurationParameters.LateralLoadPosition;
        public bool VerticalLoadPosition() => HudConfigurationParameters.VerticalLoadPosition;
        public bool BlindSpotOnBoardOnBoard() => HudConfigurationParameters.BlindSpotOnBoard;
        public bool SpeedLimiterOnBoard() => HudConfigurationParameters.SpeedLimiterOnBoard;
        public bool CruiseSpeedOnBoard() => HudConfigurationParameters.CruiseSpeedOnBoard;
        public bool ParkingSensorOnBoard() => HudConfigurationParameters.ParkingSensorOnBoard;
        public bool HasChainsAvailable() => HudConfigurationParameters.AvailableChains;
        public bool ABS() => HudConfigurationParameters.ABS;
        public bool ASR() => HudConfigurationParameters.ASR;
        public bool ESP() => HudConfigurationParameters.ESP;
        public bool Inclinometer() => HudConfigurationParameters.Inclinometer;
        public bool BrakeAssistantDevice() => HudConfigurationParameters.BrakeAssistantDevice;
        public System.Collections.Generic.List<TellaDor.Services.VOT.TransmissionType> TransmissionTypeList() => HudConfigurationParameters.TransmissionTypeList ?? new System.Collections.Generic.List<TellaDor.Services.VOT.TransmissionType>();
        public System.Collections.Generic.List<TellaDor.Services.VOT.LoadableVehicle> LoadableVehicleList() => HudConfigurationParameters.LoadableVehicleList ?? new System.Collections.Generic.List<TellaDor.Services.VOT.LoadableVehicle>();
        public System.Collections.Generic.List<TellaDor.Services.VOT.DumperLoadPositionType> DumperLoadPositionTypeList() => HudConfigurationParameters.DumperLoadPositionTypeList ?? new System.Collections.Generic.List<TellaDor.Services.VOT.DumperLoadPositionType>();
        public System.Collections.Generic.List<TellaDor.Services.LoadTypeId> AllowableLoadTypeList() => HudConfigurationParameters.AllowableLoadTypeList ?? new System.Collections.Generic.List<TellaDor.Services.LoadTypeId>();
        // A machine that takes a kind of load takes its level (WEIGHT_CHARGE) too
        public bool AllowableLoadLevel() => HudConfigurationParameters.AllowableLoadType;
        public TellaDor.Services.VOT.VehicleType VehicleType() => HudConfigurationParameters.VehicleType;
}
}
