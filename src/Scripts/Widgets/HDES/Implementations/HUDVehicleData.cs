/*
 * Vehicle HUD settings asset with flags, a multiplier that defaults to 1, a telemetry panel
 * reference and a panel map keyed by PanelType. Unity does not serialize Dictionary fields, so
 * Panels is not saved with the asset and starts empty on each load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HUDVehicleData : ScriptableObject
    {
        public enum PanelType
        {
            DASHBOARD,
        }

        [Serializable]
        public class PanelData
        {
            public GameObject Panel;
        }

        public bool keepGasolineAngleInBounds;

        public bool keepHeatAngleInBounds;

        public int multiplier = 1;

        public bool logear;

        public bool loPreviousGear;

        public GameObject telemetryPanel;

        public Dictionary<PanelType, PanelData> Panels = new Dictionary<PanelType, PanelData>();
    }
}
