/*
 * Routes each shovel cargo change by the backhoe's current mode. Outside the back mode, the
 * excavator-cycle base handles it unchanged. In the back mode, the load step is given this class's
 * own cycle list and truck counter, and then the unload step runs with the same values. The mode
 * component is fetched after the base's injection, so InjectDependencies must run before any cargo
 * change.
 */
using System.Collections.Generic;

namespace VehicleDynamics.ComponentBasedModel
{
    // The backhoe loader's cycles: those of its excavator (the back seat) apart from those of its loader
    public class BackhoeCycleComponent : ExcavatorCycleComponent, IBackhoeCycle
    {
        private readonly List<ShovelLoadCycle> excavatorCycles = new List<ShovelLoadCycle>();
        private int _excavatorTruckNum;
        private IBackhoeLoaderMode _backhoeMode;

        public List<ShovelLoadCycle> ExcavatorCycles => excavatorCycles;

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _backhoeMode = container.GetVehicleComponent<IBackhoeLoaderMode>();
        }

        protected override void OnShovelCargoVariation(float prevCargo, float newCargo, float maxCargo)
        {
            if (_backhoeMode.BackhoeMode != BackhoeLoaderModeComponent.BackhoeModeType.back)
            {
                base.OnShovelCargoVariation(prevCargo, newCargo, maxCargo);
                return;
            }
            OnShovelCargoVariationLoad(newCargo, ref _excavatorTruckNum, excavatorCycles);
            OnShovelCargoVariationUnload(prevCargo, newCargo, maxCargo);
        }
    }
}
