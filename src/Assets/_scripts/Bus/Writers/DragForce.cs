/*
 * Each physics step, this estimates velocity from the change in position and subtracts it from the
 * wind. Under a roof the wind counts as zero. It then exposes the air velocity in local space and
 * a drag magnitude of 0.5·ρ·Cd·A·v². Wind speed is windSpeeds indexed by the environment's wind
 * intensity, and the wind's direction sets its axis. Both services are optional injections;
 * without them there is no wind and no roof.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace DynamicWind.RegionWind
{
    public class DragForce : MonoBehaviour, IDragForce
    {
        private const float AirDensity = 1.225f;

        [Tooltip("The wind's speed of each intensity, in m/s, by EnvironmentParams.TIntensity")]
        public float[] windSpeeds = { 0f, 5f, 10f, 20f };
        public float dragCoefficient = 0.9f;
        [Tooltip("The machine's frontal area, in square metres")]
        public float frontalArea = 30f;

        [InjectOptional] private IEnvironmentService _environmentService;
        [InjectOptional] private VehicleDynamics.IVehicleService _vehicleService;

        private Vector3 _lastPosition;
        private bool _hasLastPosition;

        public float ForceMagnitude { get; private set; }

        public Vector3 LocalVelocity { get; private set; }

        public bool HasOcclusion { get; private set; }

        private void FixedUpdate()
        {
            // The first step reports zero velocity because there is no earlier position yet.
            Vector3 velocity = _hasLastPosition ? (transform.position - _lastPosition) / Time.fixedDeltaTime : Vector3.zero;
            _lastPosition = transform.position;
            _hasLastPosition = true;

            global::Perception.IVehiclePerceptionController perception = _vehicleService?.MainVehicle?.PerceptionController;
            HasOcclusion = perception != null && perception.IsRoofed;
            Vector3 air = (HasOcclusion ? Vector3.zero : Wind()) - velocity;
            LocalVelocity = transform.InverseTransformDirection(air);
            // With no wind at 10 m/s: 0.5 × 1.225 × 0.9 × 30 × 100 = 1653.75.
            ForceMagnitude = 0.5f * AirDensity * dragCoefficient * frontalArea * air.sqrMagnitude;
        }

        // The wind blows from its direction towards the opposite one.
        private Vector3 Wind()
        {
            if (_environmentService == null || !_environmentService.IsServiceReady)
            {
                return Vector3.zero;
            }

            IEnvironmentConfiguration environment = _environmentService.EnvironmentConfig;
            float speed = windSpeeds[(int)environment.CurrentIntensityWind];
            switch (environment.CurrentDirectionWind)
            {
                case EnvironmentParams.TDirection.NORTH: return Vector3.back * speed;
                case EnvironmentParams.TDirection.SOUTH: return Vector3.forward * speed;
                case EnvironmentParams.TDirection.EAST: return Vector3.left * speed;
                // WEST and any other direction fall here.
                default: return Vector3.right * speed;
            }
        }
    }
}
