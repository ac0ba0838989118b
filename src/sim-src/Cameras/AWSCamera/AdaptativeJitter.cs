/*
 * Narrows temporal antialiasing jitter as the main vehicle speeds up. Initialize stores the
 * vehicle service and the layer's starting spread. Every LateUpdate then maps the absolute speed
 * over maxSpeed into 0–1 and lerps from the full base spread to half of it. Until Initialize runs,
 * or without a layer or a rigidbody, LateUpdate does nothing.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using VehicleDynamics;

namespace TellaDor.Services
{
    public class AdaptativeJitter : MonoBehaviour
    {
        public float maxSpeed = 100f;

        private IVehicleService _vehicleService;
        private PostProcessLayer _postProcessLayer;
        private float _baseSpread;

        public void Initialize(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            _postProcessLayer = GetComponent<PostProcessLayer>();
            if (_postProcessLayer != null)
            {
                _baseSpread = _postProcessLayer.temporalAntialiasing.jitterSpread;
            }
        }

        private void LateUpdate()
        {
            var rigidbody = _vehicleService?.MainVehicle?.Dynamics?.GetInteriorComponent<IVehicleRigidbody>();
            if (_postProcessLayer == null || rigidbody == null)
            {
                return;
            }

            float speed = Mathf.Clamp01(Mathf.Abs(rigidbody.SpeedInKilometersPerHour()) / maxSpeed);
            _postProcessLayer.temporalAntialiasing.jitterSpread = Mathf.Lerp(_baseSpread, _baseSpread * 0.5f, speed);
        }
    }
}
