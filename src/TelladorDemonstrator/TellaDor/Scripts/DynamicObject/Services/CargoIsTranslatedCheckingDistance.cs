/*
 * Counts pallets displaced far enough and publishes the running total on the data bus. Each
 * PalletSet event in distance mode is handled only after Start and once the vehicle's lifter is
 * known. It compares the pallet's distance from its last known position against a squared
 * threshold. End stops counting and unsubscribes, and Reset does nothing.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using Tellador.DynamicObject.AGX;
using TellaDor.Cargo;
using TellaDor.ZMS;

namespace Tellador.DynamicObject.Services
{
    public class CargoIsTranslatedCheckingDistance : MonoBehaviour, ICargoModule
    {
        /// <summary>
        /// Compared against a squared distance so no square root is needed. The default 4 means 2
        /// units: a 2-unit move (4 ≥ 4) counts, and a 1.9-unit move (3.61) does not.
        /// </summary>
        public float DistanceToCheckSquared = 4;

        private IDataBusService _dataBusService;
        private IVehicleService _vehicleService;
        private IEventHUB _eventHub;
        private Subscription<PalletSet> _palletSetMessageSubscription;
        ILifter _lifter;
        private bool _started;
        private int _cargosMoved;


        [Inject]
        void Construct(IDataBusService dataBusService, IVehicleService vehicleService, IEventHUB eventHub)
        {
            _dataBusService = dataBusService;
            _vehicleService = vehicleService;
            _eventHub = eventHub;
        }

        public void Initialize()
        {
            _vehicleService.SubscribeVehicleReady(HandleOnVehicleReady);
            _palletSetMessageSubscription = _eventHub.Subscribe<PalletSet>(NotifyUnloadCargo);
        }

        public void Start()
        {
            _started = true;
        }

        public void Reset()
        {

        }

        public void End()
        {
            _started = false;

            if (_palletSetMessageSubscription != null)
                _eventHub.UnSubscribe(_palletSetMessageSubscription);
        }

        void HandleOnVehicleReady()
        {
            // The lifter serves here only as a readiness gate; until it is set, events are
            // ignored.
            _lifter = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
        }

        public void NotifyUnloadCargo(PalletSet pallet)
        {

            if (_lifter == null || !_started )
                return;

            if (pallet.NotificationMode != CargoMovedNotificationMode.DISTANCE_MODE)
                return;

            if ( Vector3.SqrMagnitude(pallet.transform.position - pallet.LastKnownPosition) >= DistanceToCheckSquared)
            {
                Debug.Log(">>> Cargo Moved");
                _cargosMoved++;
                _dataBusService.Write(DataBusKey.CargosMoved, _cargosMoved);
            }
        }

   
    }

}
