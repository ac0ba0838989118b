/*
 * Raises an infraction when perception finds an entity tagged VehicleStoppedOnRoad around the main
 * vehicle while it moves faster than _maxSpeedAllowed. Init caches the perception controller and
 * defers the rest to OnVehicleReady. That callback builds the tag list, caches the rigidbody,
 * creates an edge filter whose OnHigh event fires the infraction, and enables the component.
 * Update combines the perception query with speed and feeds the result to the filter.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using Perception;

namespace TellaDor.Services.Infraction
{
    public class SpeedLimitCrashInfraction : InfractionMonobehaviour
    {
        #region Private Fields

        /// <summary>
        /// Passed twice to the perception query together with vector; its units are those of that
        /// query.
        /// </summary>
        [SerializeField]
        private float Distance;

        [SerializeField]
        private float _maxSpeedAllowed;

        private IVehicleService _vehicleService;
        private IVehiclePerceptionController _vehiclePerception;
        private FilteredSignalEdge crashDetected;
        private List<Tags> _tagsToCheck;
        /// <summary>
        /// Passed unchanged to the perception query on each Update.
        /// </summary>
        private Vector2 vector = new Vector2(0, 180f);
        private IVehicleRigidbody _vehicleRigidbody;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            enabled = false;
            _vehicleService = vehicleService;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnCrashDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // The local variable shadows the field, so the field must be reached through this
            // below.
            var crashDetected = _vehiclePerception.HasEntitiesOfTypesAround(_tagsToCheck, vector, Distance, Distance, 0);
            // Example: with the limit at 30, a stopped vehicle detected while driving at 40 km/h
            // counts; at 30 km/h it does not.
            crashDetected = crashDetected && _vehicleRigidbody.SpeedInKilometersPerHour() > _maxSpeedAllowed;

            this.crashDetected.Update(crashDetected);
        }

        private void OnVehicleReady()
        {
            _tagsToCheck = new List<Tags>
            {
                Tags.VehicleStoppedOnRoad
            };

            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;

            crashDetected = new FilteredSignalEdge(0.1f, 0.1f);
            crashDetected.OnHigh += OnCrashDetected;
            enabled = true;
            _initialized = true;
        }

        public override bool IsInfringing()
        {
            // The filter is null until OnVehicleReady runs, so this returns false before then.
            return crashDetected != null ? crashDetected.RawSignal : false;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                crashDetected.OnHigh -= OnCrashDetected;
            }

            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
