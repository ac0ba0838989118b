using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// How the HUD panels show one vehicle: which way its needles turn, how its gear reads, and the panels that show its
    /// telemetry.
    /// </summary>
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

        /// <summary>
        /// The fuel-like needles turn within their bounds (else the other way round).
        /// </summary>
        public bool keepGasolineAngleInBounds;

        /// <summary>
        /// The temperature needles turn within their bounds.
        /// </summary>
        public bool keepHeatAngleInBounds;

        /// <summary>
        /// Factor of the gear number shown.
        /// </summary>
        public int multiplier = 1;

        /// <summary>
        /// The lowest gear shows as L.
        /// </summary>
        public bool logear;

        /// <summary>
        /// The gear before the lowest one shows as L.
        /// </summary>
        public bool loPreviousGear;

        /// <summary>
        /// The panel that shows the vehicle's telemetry.
        /// </summary>
        public GameObject telemetryPanel;

        public Dictionary<PanelType, PanelData> Panels = new Dictionary<PanelType, PanelData>();
    }
}
