/*
 * Pairs a Needle with a FilledBar for each of three gauges, fuel, water temperature and hydraulic
 * oil temperature, so each reading has two display slots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BHP_Indicators : AbstractHComponentDescriptor
    {
        public Needle FuelNeedle;

        public FilledBar FuelBar;

        public Needle WaterTemperatureNeedle;

        public FilledBar WaterTemperatureBar;

        public Needle HydraulicOilTemperatureNeedle;

        public FilledBar HydraulicOilTemperatureBar;
    }
}
