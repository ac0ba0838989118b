/*
 * Emulates tire pressure with a system enable flag, inflation burst and speed values, and a flag
 * for each inflation mode. It has setters for stand-by, load and enable, and SetInput selects a
 * TirePressureType.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface ITirePressureEmulatorComponent
    {
        bool EnableSystem { get; }
        float InflationBurst { get;}
        float InflationSpeed { get; }
        bool InflationStandBy { get; }
        bool InflationLoad { get; }
        bool InflationRoad { get; }
        bool InflationTrail { get; }        
        bool InflationSand { get; }        
        bool InflationCritic { get; }

        void SetInflationStandBy(bool _inflationStandBy);
        void SetInflationLoad(bool _inflationLoad);
        void SetEnableSystem(bool _enableSystem);
        void SetInput(ComponentBasedModel.TirePressureEmulatorComponent.TirePressureType tirePressureType);

    }
}
