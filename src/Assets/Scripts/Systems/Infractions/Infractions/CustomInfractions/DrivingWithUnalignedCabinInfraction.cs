/*
 * Flags driving the vehicle while its swing is turned away from the tracks. Each frame, Update
 * decides whether the cabin counts as aligned from the swing's local y rotation. It then feeds
 * "tracks moving and cabin not aligned" into a FilteredSignalEdge, and the edge's OnHigh raises
 * the infraction event. Injection disables the component. Init enables it only when both the
 * tracks and the excavator component are found, so vehicles without them stay inert. IsInfringing
 * reports the edge's raw, unfiltered signal.
 */
using VehicleDynamics;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DrivingWithUnalignedCabinInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Offset we consider that the cabin is still aligned with base of the vehicle.
        /// </summary>
        [SerializeField]
        [Range(0.0f, 1.0f)]
        public float alignmentDeadZoneValue = 0.2f;

        private VehicleDynamics.IVehicleService vehicleService;

        private VehicleDynamics.ITracks tracks;

        private IExcavator excavator;

        private FilteredSignalEdge flankedDrivingWithUnalignedCabin;

        private bool alignedCabin;

        [Inject]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            // Keeps Update from running before Init has resolved the tracks and excavator; only a
            // successful Init turns the component back on.
            enabled = false;
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            tracks = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.ITracks>();
            excavator = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavator>();

            if (tracks != null 
            && excavator != null)
            {
                // The edge is created only when both components exist, so Update, IsInfringing and
                // Dispose can rely on it whenever _initialized is true.
                flankedDrivingWithUnalignedCabin = new FilteredSignalEdge(15.0f, 0.5f);
                flankedDrivingWithUnalignedCabin.OnHigh += OnDrivingWithUnalignedCabin;

                enabled = true;
                _initialized = true;
            }
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // The absolute value makes both swing directions count. With the 0.2 dead zone, y =
            // 0.15 is aligned and y = -0.25 is not.
            alignedCabin = Mathf.Abs(excavator.SwingLocalRotation.y) < alignmentDeadZoneValue;
            flankedDrivingWithUnalignedCabin.Update(tracks.AreTracksMoving() && !alignedCabin);
        }

        private void OnDrivingWithUnalignedCabin()
        {
            FireInfractionEvent();
        }

        public override bool IsInfringing()
        {
            return flankedDrivingWithUnalignedCabin != null && flankedDrivingWithUnalignedCabin.RawSignal;
        }

        public override void Dispose()
        {
            // Guarded because the edge and its subscription exist only after a successful Init.
            if (_initialized)
            {
                flankedDrivingWithUnalignedCabin.OnHigh -= OnDrivingWithUnalignedCabin;
            }

            base.Dispose();
        }
    }
}
