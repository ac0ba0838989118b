/*
 * Once a second after the orchestrator is ready, logs a fixed list of values from the scene's
 * telemetry service, writing "none" for any it cannot give. When that service is a
 * PITelemetryService, it first starts a NetTelemetryManager in send mode, configured from the data
 * bus, and closes it on destroy.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace Host
{
    public class TelemetryLog : MonoBehaviour
    {
        /// <summary>
        /// The values are logged in this order, each under its id's Header.
        /// </summary>
        static readonly TelemetryId[] Ids =
        {
            TelemetryId.IgnitionKey, TelemetryId.EngineRunning, TelemetryId.MotorRotation, TelemetryId.GasPedal, TelemetryId.BrakePedal,
            TelemetryId.HandBrake, TelemetryId.SteerPosition, TelemetryId.GearShift, TelemetryId.DumpPosition, TelemetryId.Velocity, TelemetryId.TrafficIntensity
        };

        /// <summary>
        /// Holds the last whole second that was logged. Update logs only once the floored Time.time
        /// passes it, so at most once a second.
        /// </summary>
        int second;
        NetTelemetryManager trainee;

        // The instructor's station hears the trainee's station's telemetry: the machine that this process drives stands
        // for the trainee's, whose telemetry service sends its bus's values once a second
        void Trainee()
        {
            var container = Boot.Context.Container;
            var vehicles = container.Resolve<VehicleDynamics.IVehicleService>();
            // With no main vehicle, trainee stays null and the next logged second tries again.
            if (vehicles.MainVehicle == null) return;
            var bus = container.Resolve<TellaDor.Services.IDataBusService>();
            TelemetryConfig.GetConfig(bus, vehicles.StaticInfo.TelemetryFilter, vehicles.StaticInfo.TelemetryToBabel, out var data, out _);
            trainee = new NetTelemetryManager();
            trainee.InitSendMode(container.Resolve<TellaDor.Services.INetworkService>(), container.Resolve<TellaDor.Services.INetworkMessageService>(),
                container.Resolve<TellaDor.Services.ICoroutineService>(), data);
            Debug.Log("Telemetry: the trainee's station sends its telemetry to the instructor's");
        }

        void OnDestroy() => trainee?.Close();

        void Update()
        {
            // The time check runs first because it is cheapest, and Boot.Context is checked before
            // its Container is read.
            if (Mathf.FloorToInt(Time.time) <= second || Boot.Context == null || Boot.Context.Container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                return;
            var telemetry = Boot.Context.Container.TryResolve<ITelemetryService>();
            if (telemetry == null) return; // a scene with no telemetry (the Training manager mode)
            if (telemetry is PITelemetryService && trainee == null) Trainee();
            // The second is recorded only after a telemetry service is found. A scene without one
            // therefore resolves the service again on every frame.
            second = Mathf.FloorToInt(Time.time);
            var values = new List<string>();
            foreach (var id in Ids)
                values.Add(id.Header + " " + (telemetry.TryGetValue(id, out float value) ? value.ToString("0.##", CultureInfo.InvariantCulture) : "none"));
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Telemetry at {0} s: ", second) + string.Join(", ", values));
        }
    }
}
