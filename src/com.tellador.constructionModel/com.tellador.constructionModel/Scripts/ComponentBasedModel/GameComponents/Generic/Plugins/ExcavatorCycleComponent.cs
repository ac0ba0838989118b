/*
 * An excavator variant of the shovel cycle component that overrides both per-frame updates. While
 * a truck cycle records, it writes the elapsed whole seconds and the unloaded cargo into the
 * current truck record and recomputes the truck load and time averages. It then does the same for
 * the current bucket subcycle.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.Constructionmachine.Base;

namespace VehicleDynamics.ComponentBasedModel
{
    public class ExcavatorCycleComponent : ShovelCycleComponent
    {
        protected override void UpdatedCurrentCycle()
        {
            if (_recordingCycle && ((currentLoadCycle != null)))
            {
                currentLoadCycle.TruckTime = (int) (Time.unscaledTime - _initialCycleTime);
                currentLoadCycle.TruckLoad = (int) _cycleCargoUnloaded;
                
                // The running record is folded into the average: with avgTruckLoadValue 40,
                // TruckLoad 20 and _cycleTruckNum 3, (40 + 20) / 3 gives 20.
                _avgTruckLoad = Mathf.RoundToInt((float)(avgTruckLoadValue + currentLoadCycle.TruckLoad) /
                                         _cycleTruckNum);
                _avgTruckTime = Mathf.RoundToInt((float)(avgTruckTimeValue + currentLoadCycle.TruckTime) /
                                         _cycleTruckNum);
                
                UpdatedCurrentSubcycle();
            }
        }

        protected override void UpdatedCurrentSubcycle()
        {
            if (_recordingSubcycle && currentLoadSubcycle != null)
            {
                currentLoadSubcycle.CycleTime = (int) (Time.unscaledTime - _initialSubcycleTime);
                currentLoadSubcycle.CycleLoad = (int) _currentCargoUnloadedSubcycle;
                currentLoadSubcycle.CyclePercentLoad = Mathf.RoundToInt(_currentCargoSubcycleRatio*100);
                _avgCycleTime = Mathf.RoundToInt((float)(avgCycleTimeValue + currentLoadSubcycle.CycleTime) / _totalSubcyclesCounter);
            }
        }
    }
}
