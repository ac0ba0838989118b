/*
 * Gathers, for one user vehicle, the per-vehicle assets stored under Resources and exposes the HUD
 * configuration flags and lists the menus use. Init must run before any other member: it looks the
 * vehicle up by id, then loads each asset from a folder path plus the vehicle key. HUD data and
 * HUD configuration parameters fall back to fresh default instances, so they are never null after
 * Init. The telemetry filter, camera data and infraction filter may stay null.
 */
using TellaDor.HUD;
using TellaDor.Services.Infraction;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
    public class UserVehicleHelper
    {
        public const string HudDataFolder = "HUDVehicleData/";

        public const string TelemetryFolder = "Telemetry/";

        public const string InfractionsFolder = "Infractions/";

        /// <summary>
        /// Null when no vehicle in the user data has the requested id; every key-based load below
        /// is then skipped.
        /// </summary>
        public UserVehicle UserVehicle { get; private set; }

        public HUDVehicleData HudData { get; private set; }

        /// <summary>
        /// Uses the null-conditional operator, so it yields null rather than throwing when
        /// UserVehicle is null.
        /// </summary>
        public MotorVehicle MotorVehicle => UserVehicle?.motorVehicle;

        public TelemetryFilter TelemetryFilter { get; private set; }

        public TelemetryToBabel TelemetryToBabel { get; private set; }

        public const string CameraDataFolder = "CameraVehicleData/";

        public TellaDor.CameraVehicleData CameraData { get; private set; }
        public InfractionFilter InfractionFilter { get; private set; }

        public HUDConfigurationParametersData HudConfigurationParameters { get; private set; }

        /// <summary>
        /// Can be called again to rebind the helper to another id, since every property is
        /// reassigned.
        /// </summary>
        public void Init(UserData userData, int id)
        {
            UserVehicle = userData.userVehicles.GetById(id);
            // Resources.Load returns null for a missing asset; with the key "Truck", the path is
            // "HUDVehicleData/Truck".
            HudData = UserVehicle != null ? Resources.Load<HUDVehicleData>(HudDataFolder + UserVehicle.key) : null;
            if (HudData == null)
            {
                HudData = ScriptableObject.CreateInstance<HUDVehicleData>();
            }

            TelemetryFilter = UserVehicle != null ? Resources.Load<TelemetryFilter>(TelemetryFolder + UserVehicle.key) : null;
            // Shared across vehicles: it is loaded from "Telemetry/TelemetryToBabel" whatever the
            // key, even when no vehicle was found.
            TelemetryToBabel = Resources.Load<TelemetryToBabel>(TelemetryFolder + nameof(TelemetryToBabel));
            CameraData = UserVehicle != null ? Resources.Load<TellaDor.CameraVehicleData>(CameraDataFolder + UserVehicle.key) : null;
            // Uses the same folder as the HUD data plus a suffix, so the key "Truck" looks for
            // "HUDVehicleData/TruckParameters".
            HudConfigurationParameters = UserVehicle != null ? Resources.Load<HUDConfigurationParametersData>(HudDataFolder + UserVehicle.key + "Parameters") : null;
            // Without this default, every flag accessor below would throw for a vehicle whose
            // parameters asset is missing.
            if (HudConfigurationParameters == null)
            {
                HudConfigurationParameters = ScriptableObject.CreateInstance<HUDConfigurationParametersData>();
            }

            // Left null when the vehicle has no asset in the infractions folder, so callers must
            // check it.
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
        /// <summary>
        /// Each list accessor returns the asset's own list when it is set, else a new empty list on
        /// every call, so callers can iterate without a null check.
        /// </summary>
        public System.Collections.Generic.List<TellaDor.Services.VOT.TransmissionType> TransmissionTypeList() => HudConfigurationParameters.TransmissionTypeList ?? new System.Collections.Generic.List<TellaDor.Services.VOT.TransmissionType>();
        public System.Collections.Generic.List<TellaDor.Services.VOT.LoadableVehicle> LoadableVehicleList() => HudConfigurationParameters.LoadableVehicleList ?? new System.Collections.Generic.List<TellaDor.Services.VOT.LoadableVehicle>();
        public System.Collections.Generic.List<TellaDor.Services.VOT.DumperLoadPositionType> DumperLoadPositionTypeList() => HudConfigurationParameters.DumperLoadPositionTypeList ?? new System.Collections.Generic.List<TellaDor.Services.VOT.DumperLoadPositionType>();
        public System.Collections.Generic.List<TellaDor.Services.LoadTypeId> AllowableLoadTypeList() => HudConfigurationParameters.AllowableLoadTypeList ?? new System.Collections.Generic.List<TellaDor.Services.LoadTypeId>();
        // A machine that takes a kind of load takes its level (WEIGHT_CHARGE) too
        public bool AllowableLoadLevel() => HudConfigurationParameters.AllowableLoadType;
        /// <summary>
        /// Read straight from the parameters; a default instance gives the field's default value.
        /// </summary>
        public TellaDor.Services.VOT.VehicleType VehicleType() => HudConfigurationParameters.VehicleType;
}
}
