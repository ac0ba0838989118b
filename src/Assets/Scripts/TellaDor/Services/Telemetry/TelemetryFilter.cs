using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    /// <summary>The telemetry ids that a machine's telemetry file holds; without a filter it holds them all.</summary>
    public class TelemetryFilter : ScriptableObject
    {
        public List<int> idsToAdd;
    }
}
