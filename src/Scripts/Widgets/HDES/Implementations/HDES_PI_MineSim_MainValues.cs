/*
 * Collects twelve TextMeshProUGUI labels for mining session figures such as session time, speed,
 * odometer, earth moved, truck cycles and several averages; the class declares fields only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_MineSim_MainValues : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI sessionTime;
        public TextMeshProUGUI speed;
        public TextMeshProUGUI odo;
        public TextMeshProUGUI earthMoved;
        public TextMeshProUGUI trucksCycles;
        /// <summary>
        /// The avg-prefixed labels only display values; nothing in this class computes an average
        /// or keeps a running total.
        /// </summary>
        public TextMeshProUGUI avgTruckTime;
        public TextMeshProUGUI avgCycleTime;
        public TextMeshProUGUI avgLoadTruck;
        public TextMeshProUGUI avgTruckDst;
        public TextMeshProUGUI avgSpeed;
        public TextMeshProUGUI cycles;
        public TextMeshProUGUI avgDumperCycleDistance;
    }
}
