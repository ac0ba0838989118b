/*
 * Supplies sensor readings for a two-wheel vehicle: only speed is live, normalized against a
 * configured maximum, and every other reading returns a fixed constant.
 */
using UnityEngine;
using VehicleDynamics.Sensor;
using VehiclePhysics;

namespace Mock
{
    public partial class MockSensorController : MonoBehaviour, ISensorController
    {
        [SerializeField] private VPTwoWheelController vehicle;
        [SerializeField] private float MaxKMSpeed;
        
        void Start(){
        }

        #region Sensorialicer Inputs

        /// <summary>
        /// Multiplying by 3.6 gives km/h, so 10 × 3.6 = 36 with MaxKMSpeed 72 gives 0.5; a
        /// MaxKMSpeed of zero yields infinity or NaN.
        /// </summary>
        public float SpeedNormalized => (vehicle.speed * (3.6f))/MaxKMSpeed;

        public float EngineStartingVibrationNormalized => 1f;

        public float HydraulicOilTemperature => 0f;

        public float HydraulicOilTemperatureNorm => 0f;

        public float DefLiquidLevelNorm => 0f;

        public float TransmissionOilTemperature => 0f;

        public float TransmissionOilTemperatureNorm => 0f;

        #endregion

    }
}
