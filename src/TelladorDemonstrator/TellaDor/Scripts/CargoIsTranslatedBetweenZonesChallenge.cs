/*
 * Counts pallet loads carried between zones and publishes the running total on the data bus.
 * Initialize subscribes to vehicle readiness, which supplies the lifter, and to PalletSet events.
 * Start enables counting, End disables it and drops the event subscription, and Reset stops the
 * pending check. Each accepted between-zone event starts a coroutine that runs once per physics
 * step, waiting for the pallet to be merged and then for the lifter to shed its load. Only one
 * such check runs at a time, so a newer event replaces an older pending one.
 */
using System.Collections;
using Tellador.DynamicObject.AGX;
using TellaDor.Cargo;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.ZMS;

namespace Tellador.DynamicObject.Services
{
    public class CargoIsTranslatedBetweenZonesModule : MonoBehaviour, ICargoModule
    {
        private IDataBusService _dataBusService;
        private IVehicleService _vehicleService;
        private IEventHUB _eventHub;

        ILifter _lifter;
        /// <summary>
        /// Handle of the single running mass check, kept so that a newer event or Reset can stop
        /// it.
        /// </summary>
        IEnumerator _currentCargoCheckCoroutine;
        private int _cargosMoved;
        private Subscription<PalletSet> _palletSetMessageSubscription;
        private bool _started;

        [Inject]
        void Construct(IDataBusService dataBusService,IVehicleService vehicleService, IEventHUB eventHub)
        {
            _dataBusService = dataBusService;
            _vehicleService = vehicleService;
            _eventHub = eventHub;
        }

        public void Initialize()
        {
            _vehicleService.SubscribeVehicleReady(HandleOnVehicleReady);
            _palletSetMessageSubscription =  _eventHub.Subscribe<PalletSet>(NotifyUnloadCargo);
          
        }

        public void Start()
        {
            _started = true;
        }

        public void Reset()
        {
            if (_currentCargoCheckCoroutine != null)
            {
                StopCoroutine(_currentCargoCheckCoroutine);
            }
        }

        public void End()
        {
            _started = false;

            if (_palletSetMessageSubscription != null)
                _eventHub.UnSubscribe(_palletSetMessageSubscription);
        }

        void HandleOnVehicleReady()
        {
            _lifter = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
        }

        public void NotifyUnloadCargo(PalletSet pallet)
        {

            if (_lifter == null || !_started)
                return;

            if (pallet.NotificationMode != CargoMovedNotificationMode.BETWEEN_ZONE_MODE)
                return;

            if (_currentCargoCheckCoroutine != null)
            {
                StopCoroutine(_currentCargoCheckCoroutine);
            }



            _currentCargoCheckCoroutine = CheckMassLoaded(pallet);
            StartCoroutine(_currentCargoCheckCoroutine);
        }

        IEnumerator CheckMassLoaded(PalletSet pallet)
        {

            var waiter = new WaitForFixedUpdate();

            // wait until is merged
            while (!pallet.IsMerged)
            {
                yield return waiter;
            }

            // Polls each physics step. The loop ends once the lifter's mass falls to 0.1 or below,
            // and the counter is raised only if the mass is strictly under 0.1.
            while (_lifter.MassLoaded > .1f)
            {
                yield return waiter;
            }

            if (_lifter.MassLoaded < 0.1f)
            {
                Debug.Log(">>> Cargo Moved");
                _cargosMoved++;
                _dataBusService.Write(DataBusKey.CargosMoved, _cargosMoved);
            }
        }
    }

}
