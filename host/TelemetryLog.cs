using System.Collections.Generic;
using System.Globalization;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace Host
{
    public class TelemetryLog : MonoBehaviour
    {
        static readonly TelemetryId[] Ids =
        {
            TelemetryId.IgnitionKey, TelemetryId.EngineRunning, TelemetryId.MotorRotation, TelemetryId.GasPedal, TelemetryId.BrakePedal,
            TelemetryId.HandBrake, TelemetryId.SteerPosition, TelemetryId.GearShift, TelemetryId.DumpPosition, TelemetryId.Velocity, TelemetryId.TrafficIntensity
        };

        int second;

        void Update()
        {
            if (Mathf.FloorToInt(Time.time) <= second || Boot.Context == null || Boot.Context.Container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                return;
            var telemetry = Boot.Context.Container.TryResolve<ITelemetryService>();
            if (telemetry == null) return; // a scene with no telemetry (the Training manager mode)
            second = Mathf.FloorToInt(Time.time);
            var values = new List<string>();
            foreach (var id in Ids)
                values.Add(id.Header + " " + (telemetry.TryGetValue(id, out float value) ? value.ToString("0.##", CultureInfo.InvariantCulture) : "none"));
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Telemetry at {0} s: ", second) + string.Join(", ", values));
        }
    }
}
