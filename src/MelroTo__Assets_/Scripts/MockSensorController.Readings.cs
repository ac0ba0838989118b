/*
 * Reports mock vehicle readings. Update adds each frame's time and distance, taking the speed's
 * absolute value so reversing also counts. Speed properties convert metres per second to km/h by
 * multiplying by 3.6. The engine, oil, brake and motion readings are fixed at zero or false.
 */
using UnityEngine;

namespace Mock
{
    public partial class MockSensorController
    {
        private float distanceInMeters;
        private float timeInSeconds;

        void Update()
        {
            timeInSeconds += Time.deltaTime;
            distanceInMeters += Mathf.Abs(vehicle.speed) * Time.deltaTime;
        }

        public float SpeedInKmPerHour => vehicle.speed * 3.6f;

        /// <summary>
        /// Average over the whole run: 100 m in 20 s is 5 m/s, or 18 km/h. It is zero before any
        /// time passes, which avoids a division by zero.
        /// </summary>
        public float MeanSpeedInKmPerHour => timeInSeconds > 0f ? distanceInMeters / timeInSeconds * 3.6f : 0f;

        public float DistanceTraveledInMeters => distanceInMeters;

        public float DistanceTraveledInKilometers => distanceInMeters / 1000f;

        public float DistanceRecorder => DistanceTraveledInKilometers;

        public float TimeInSeconds => timeInSeconds;

        public float TimeInMinutes => timeInSeconds / 60f;

        public float RpmNormalized => 0f;

        public float EngineTemperature => 0f;

        public float EngineTemperatureNorm => 0f;

        public float OilTemperature => 0f;

        public float OilPressure => 0f;

        public float BrakePressure => 0f;

        public bool EngineIdling => false;

        public bool EngineInertia => false;

        public bool BrakeInMovement => false;

        public Vector3 RotationRaw => Vector3.zero;

        public Vector3 LocalAccelerationNormalized => Vector3.zero;

        public Vector3 LocalAccelerationForPlatform => Vector3.zero;
    }
}
