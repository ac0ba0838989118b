/*
 * Raises a forklift damaged-load infraction when the fork's pallet controller reports damage while
 * the vehicle moves faster than 1 km/h. The fork is resolved at injection time, and Init
 * subscribes to the pallet controller's OnDamagedLoad. Each accepted report starts a 2 s cooldown
 * that drops further reports, then fires the event. The FireInfractionEvent override keeps per-id
 * counts that EventCount returns for the current id.
 */
using System.Collections;
using System.Collections.Generic;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DamagedLoadInfraction : InfractionMonobehaviour
    {
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();
        private IVehicleService _vehicleService;
        private IVehicle _query;
        private IFork _fork;
        private bool _coolDown;
        private FilteredSignalEdge flankedCollisionSignalEdge;
        private ForkPalletController forkPalletController;
        public override bool IsInfringing()
        {
            // The edge is never created here, so this returns false.
            return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
        }
        public override int EventCount
        {
            get
            {
                // Before the first event the dictionary is empty, and the count is 0.
                if (_countDictionary.Count != 0)
                {
                    return _countDictionary[id];
                }
                return 0;
            }
        }


        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // The main vehicle and its fork must already exist when injection runs, because the
            // fork is looked up here rather than in Init.
            _fork = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
        }

        public override void Init()
        {
            forkPalletController = _fork.GetPalletController();
            forkPalletController.OnDamagedLoad += ForkPalletController_OnDamagedLoad;
            _initialized = true;
        }

        private void ForkPalletController_OnDamagedLoad()
        {
            // For example, damage reported at 0.8 km/h is ignored, while at 1.5 km/h outside a
            // cooldown it fires.
            if (!_coolDown && _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > 1f)
            {
                // The cooldown flag is set synchronously when the coroutine starts, so reports
                // during the same 2 s are dropped.
                StartCoroutine(SetInfractionToFalse());
                FireInfractionEvent();
            }
        }
        private IEnumerator SetInfractionToFalse()
        {
            _coolDown = true;
            // This is scaled-time WaitForSeconds, so the cooldown pauses when Time.timeScale is 0.
            yield return new UnityEngine.WaitForSeconds(2f);
            _coolDown = false;
        }

        protected override void FireInfractionEvent()
        {
            if (_countDictionary.ContainsKey(id))
                _countDictionary[id]++;
            else
                _countDictionary[id] = 1;
            base.FireInfractionEvent();
        }

        public override void Dispose()
        {
            _countDictionary.Clear();
            // The dictionary is released, so EventCount must not be read after Dispose.
            _countDictionary = null;
            if (_initialized)
            {
                forkPalletController.OnDamagedLoad -= ForkPalletController_OnDamagedLoad;
            }
            base.Dispose();
        }
    }
}
