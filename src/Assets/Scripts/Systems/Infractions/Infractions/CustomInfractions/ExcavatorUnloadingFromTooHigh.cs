/*
 * Flags unloading excavator cargo from above a safe height. It uses the vehicle's
 * DeformableTerrainsCargoManager, which supplies both the unloading state and the safe-height
 * test. Each frame, Update feeds "unloading and not at safe height" into a FilteredSignalEdge
 * whose OnHigh raises the infraction event. Without a cargo manager, Init leaves the component
 * uninitialized, so Update exits early and IsInfringing stays false.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ExcavatorUnloadingFromTooHigh : InfractionMonobehaviour
    {
        private FilteredSignalEdge flankedExcavatorUnloadingFromTooHigh;

        /// <summary>
        /// The new modifier hides a base-class member of the same name, so this class reads its own
        /// injected field.
        /// </summary>
        private new VehicleDynamics.IVehicleService vehicleService;
        private DeformableTerrainsCargoManager DMCargoManager;

        [Inject]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            DMCargoManager = vehicleService.MainVehicle.GetComponentInVehicle<DeformableTerrainsCargoManager>();

            // Vehicles without a cargo manager skip the edge creation, leaving _initialized false.
            if(DMCargoManager == null)
            {
                return;
            }

            flankedExcavatorUnloadingFromTooHigh = new FilteredSignalEdge(0.0f, 5.0f);
            flankedExcavatorUnloadingFromTooHigh.OnHigh += OnExcavatorUnloadingFromTooHighDetected;

            enabled = true;
            _initialized = true;
        }

        private bool IsExcavatorUnloadingFromTooHigh()
        {
             // Both parts must hold: unloading at a safe height, or not unloading at all, yields
             // false.
             return DMCargoManager.IsUnloading && !DMCargoManager.IsUnloadingAtSafeHeight();
        }

        private void OnExcavatorUnloadingFromTooHighDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            var isExcavatorUnloadingFromTooHigh = IsExcavatorUnloadingFromTooHigh();
            // Fed every frame after Init, so the edge sees each transition of the combined
            // condition.
            flankedExcavatorUnloadingFromTooHigh.Update(isExcavatorUnloadingFromTooHigh);
        }

        public override bool IsInfringing()
        {
            return flankedExcavatorUnloadingFromTooHigh != null && flankedExcavatorUnloadingFromTooHigh.RawSignal;
        }

        public override void Dispose()
        {
            // Both checks are needed because the edge exists only when Init found a cargo manager.
            if (_initialized && flankedExcavatorUnloadingFromTooHigh != null)
            {
                flankedExcavatorUnloadingFromTooHigh.OnHigh -= OnExcavatorUnloadingFromTooHighDetected;
            }
            base.Dispose();
        }
    }
}
