/*
 * Starts the output service once. Every physics step, it scales inclination by maxAngle and
 * acceleration by maxAcceleration into the -1 to 1 range for the platform, optionally flipping
 * pitch and roll, and passes the velocity's magnitude as force feedback. If no output service is
 * injected, the component disables itself, so FixedUpdate does not run.
 */
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    // The machine's connection to the cockpit's outputs: its inclination and accelerations move the motion platform,
    // its speed the steering wheel's force feedback
    public class PlatformHardwareConnection : BaseForcefeedbackHardwareConnection
    {
        [SerializeField] private float maxAngle = 30f;
        [SerializeField] private float maxAcceleration = 9.81f;

        [InjectOptional] private OutputService outputService;

        private IInclinometer inclinometer;
        private IAccelerometer accelerometer;

        private void Start()
        {
            inclinometer = GetComponent<IInclinometer>();
            accelerometer = GetComponent<IAccelerometer>();
            if (outputService == null)
            {
                enabled = false;
                return;
            }
            outputService.StartFeelingOutput();
            outputService.SetDefaultFeeling();
        }

        private void FixedUpdate()
        {
            // Example: a pitch of 15 degrees with the default 30-degree maximum gives 0.5; 45
            // degrees clamps to 1.
            float pitch = inclinometer != null ? Mathf.Clamp(inclinometer.Pitching / maxAngle, -1f, 1f) : 0f;
            float roll = inclinometer != null ? Mathf.Clamp(inclinometer.Rolling / maxAngle, -1f, 1f) : 0f;
            outputService.SetPlatformRotation(new Vector3(InvertPitch ? -pitch : pitch, 0f, InvertRoll ? -roll : roll));
            // Without an accelerometer, only the rotation is sent; acceleration and force feedback
            // are skipped.
            if (accelerometer == null)
                return;
            Vector3 acceleration = accelerometer.Acceleration / maxAcceleration;
            outputService.SetPlatformAcceleration(new Vector3(Mathf.Clamp(acceleration.x, -1f, 1f), Mathf.Clamp(acceleration.y, -1f, 1f), Mathf.Clamp(acceleration.z, -1f, 1f)));
            outputService.UpdateFBBDynamic(accelerometer.Velocity.magnitude, 0f, 0f, 0f, 0f);
        }
    }
}
