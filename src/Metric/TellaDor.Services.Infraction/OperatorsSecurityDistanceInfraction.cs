/*
 * Flags when the perception controller reports entities of any EntityTags type around the main
 * vehicle for the serialized SecurityDistance. Init takes the perception controller and wires an
 * edge filter to fire the infraction. Update, gated on _initialized, queries perception each frame
 * and feeds the result into that filter.
 */
using Perception;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class OperatorsSecurityDistanceInfraction : InfractionMonobehaviour
    {
        [SerializeField]
        private float SecurityDistance;
        private IVehicleService vehicleService;
        private IVehiclePerceptionController _vehiclePerception;
        /// <summary>
        /// Fixed (0, 180) argument, passed unchanged to the perception query each frame.
        /// </summary>
        private Vector2 vector = new Vector2(0, 180);
        private FilteredSignalEdge flankedOperatorsSecurityDistance;
        public List<Tags> EntityTags;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            flankedOperatorsSecurityDistance = new FilteredSignalEdge(0.1f, 0.1f);
            flankedOperatorsSecurityDistance.OnHigh += OnOperatorsSecurityDistanceDetected;
            _initialized = true;
        }

        private void OnOperatorsSecurityDistanceDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
                return;

            // SecurityDistance is passed for both distance arguments, with 0 as the last argument.
            bool SecurityDistanceOverpassed = _vehiclePerception.HasEntitiesOfTypesAround(EntityTags, vector, SecurityDistance, SecurityDistance, 0);

            flankedOperatorsSecurityDistance.Update(SecurityDistanceOverpassed);
        }

        public override bool IsInfringing()
        {
            return flankedOperatorsSecurityDistance != null && flankedOperatorsSecurityDistance.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedOperatorsSecurityDistance.OnHigh -= OnOperatorsSecurityDistanceDetected;
            }
            base.Dispose();
        }
    }
}
