/*
 * ScriptableObject asset holding a list of integer ids to add.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    public class TelemetryFilter : ScriptableObject
    {
        public List<int> idsToAdd;
    }
}
