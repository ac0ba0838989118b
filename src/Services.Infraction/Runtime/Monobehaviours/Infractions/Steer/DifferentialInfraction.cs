/*
 * Raises an infraction when the differential lock is engaged while the vehicle is above 50 km/h.
 * The lock state arrives through a data bus subscription made in Init, and the speed is read from
 * the main vehicle's rigidbody every frame. The event fires once on each transition into the
 * infracting state. The infraction flag is also fed to a FilteredSignalEdge, which IsInfringing
 * reads.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.Vehicles;

namespace TellaDor.Services.Infraction
{
    public class DifferentialInfraction : InfractionMonobehaviour
    {
        [Inject] protected IDataBusService databus;
        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedTraction;
        private UserVehiclePickup userVehicle;
        private IVehicleRigidbody vehicleRigidbody;
        private bool infraction, rdlock;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Disabling here keeps Update from reading vehicleRigidbody before Init assigns it.
            enabled = false;
        }

        public override void Init()
        {
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            flankedTraction = new FilteredSignalEdge(0f, 0f);
            databus.SubscribeOnChangeValue(DataBusKey.DifferentialLock, DifferentialLock);
            enabled = true;
            _initialized = true;
        }

        private void Update()
        {
            // For example, with the lock on: at 51 km/h the event fires once; at 55 km/h it does
            // not fire again; after dropping to 49 km/h and returning to 51 km/h it fires again.
            if (rdlock && vehicleRigidbody.SpeedInKilometersPerHour() > 50f)
            {
                if (!infraction)
                    FireInfractionEvent();
                infraction = true;
            }
            else
                infraction = false;

            // The edge mirrors the infraction flag so IsInfringing can report it.
            flankedTraction.Update(infraction);
        }

        private void DifferentialLock(DataBusObject dataBusObject)
        {
            if (!_initialized)
            {
                return;
            }
            // The data bus value is cast directly to bool, so the DifferentialLock key must carry
            // a bool.
            rdlock = (bool)dataBusObject.Value;
        }

        public override bool IsInfringing()
        {
            return flankedTraction != null && flankedTraction.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.DifferentialLock, DifferentialLock);
            }
            base.Dispose();
        }
    }
}
