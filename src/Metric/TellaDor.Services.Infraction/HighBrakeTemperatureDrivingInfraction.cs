/*
 * Flags driving above a set speed while a high-brake-temperature breakdown is active on the main
 * vehicle. Resolve runs at Zenject injection, finds that breakdown and subscribes to its break and
 * repair events, which set and clear _highBrakeTempDetected. While that flag is set, Update adds
 * frame time to _seconds whenever speed exceeds speedInMetersPerSec. Once _seconds passes
 * secondsToFireInfraction, Update fires an event and starts a cooldown coroutine. Counts are kept
 * per InfractionId in _countDictionary, which Init seeds and EventCount reads.
 */
using System.Collections;
using System.Collections.Generic;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Components;
using VehicleDynamics.Sensor;
using Zenject;
using UnityEngine;
using System;

namespace TellaDor.Services.Infraction
{
    public class HighBrakeTemperatureDrivingInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Serializable pairing of a tag with an infraction id and a category, with Efficiency as
        /// the default category.
        /// </summary>
        [Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public InfractionId InfractionId;
            public Category category = Category.Efficiency;
        }

        private BaseBreakdownController _breakdownController;
        private Breakdown _breakdown;

        /// <summary>
        /// FireInfractionEvent increments only keys that are already present, so the entry added in
        /// Init is the one that can grow.
        /// </summary>
        private IDictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

        private IVehicleService vehicleService;
        private IVehicle vehicle;

        private bool _isInfringing;
        private bool _hasHighBrakeTempBreakdown;

        public int secondsToFireInfraction;
        /// <summary>
        /// Seconds spent above the speed threshold. It is reset only in OnHighBrakeTempResolved,
        /// not when the vehicle slows down.
        /// </summary>
        private float _seconds;

        private bool _highBrakeTempDetected;

        public float speedInMetersPerSec;
        /// <summary>
        /// One wait object serves every cooldown and holds the coroutine for five seconds.
        /// </summary>
        private readonly WaitForSeconds setInfractionToFalseCooldown = new WaitForSeconds(5);
        private bool _coroutineActive;

        [Inject]
        private void Resolve(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            vehicle = vehicleService.MainVehicle.Dynamics;
            _breakdownController = this.vehicleService.MainVehicle.Dynamics.GetInteriorComponent<BaseBreakdownController>();
            // Without a breakdown controller nothing is subscribed, _highBrakeTempDetected stays
            // false and Update never counts.
            if (_breakdownController == null)
                return;
            foreach (var breakdown in _breakdownController.GetAllVehicleBreakdowns())
            {
                if (breakdown.Id == Id.HighBrakeTemperatureDumper)
                {
                    _breakdown = breakdown;
                    breakdown.OnRepair += OnHighBrakeTempResolved;
                    breakdown.OnBreakDown += OnHighBrakeTempDetected;
                    _hasHighBrakeTempBreakdown = true;
                }
            }
        }

        public override void Init()
        {
            // Dictionary.Add throws on a duplicate key, so Init must run only once per instance.
            _countDictionary.Add(InfractionId.HighBrakeTemperatureDriving, 0);
        }

        private void Update()
        {
            if (_highBrakeTempDetected)
            {
                if (vehicle.VehicleRigidbody.SpeedInMeterPerSecond() > speedInMetersPerSec)
                {
                    _seconds += Time.deltaTime;
                    // Example: with secondsToFireInfraction at 3 and speed kept above the limit,
                    // the event fires once _seconds passes 3. Because _seconds is not reset, it
                    // fires again each time the five-second cooldown ends, at about 8 and 13
                    // seconds.
                    if (_seconds > secondsToFireInfraction && !_coroutineActive)
                    {
                        _isInfringing = true;
                        FireInfractionEvent();
                        // StartCoroutine runs SetInfractionToFalse up to its first yield at once,
                        // so _isInfringing is cleared and _coroutineActive is set before this call
                        // returns.
                        StartCoroutine(SetInfractionToFalse());
                    }
                }
                else
                {
                    // Dropping below the speed only clears the flag; the accumulated _seconds is
                    // kept.
                    _isInfringing = false;
                }
            }
        }

        private void OnHighBrakeTempDetected(Breakdown obj)
        {
            _highBrakeTempDetected = true;
        }

        private void OnHighBrakeTempResolved(Breakdown obj)
        {
            _highBrakeTempDetected = false;
            _isInfringing = false;
            // Repair restarts the timing, so a later breakdown needs a full
            // secondsToFireInfraction of speeding again.
            _seconds = 0;
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        private IEnumerator SetInfractionToFalse()
        {
            _isInfringing = false;
            _coroutineActive = true;
            yield return setInfractionToFalseCooldown;
            _coroutineActive = false;
        }

        public override void Dispose()
        {
            _countDictionary.Clear();
            if (_hasHighBrakeTempBreakdown)
            {
                _breakdown.OnRepair -= OnHighBrakeTempResolved;
                _breakdown.OnBreakDown -= OnHighBrakeTempDetected;
            }

            base.Dispose();
        }

        protected override void FireInfractionEvent()
        {
            // Ids not seeded in Init are skipped here, but base.FireInfractionEvent still
            // increments its own counter and raises OnInfraction.
            if (_countDictionary.ContainsKey(id))
            {
                _countDictionary[id]++;
            }

            base.FireInfractionEvent();
        }

        public override int EventCount
        {
            get
            {
                // Returns 0 before Init has added a key. After that it reads the per-id count
                // instead of the base counter.
                if (_countDictionary.Count == 0)
                    return 0;
                return _countDictionary[id];
            }
        }
    }
}
