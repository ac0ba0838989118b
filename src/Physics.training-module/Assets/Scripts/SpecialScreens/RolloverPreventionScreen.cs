/*
 * Every frame, reads the main vehicle's sensor controller. Normalized speed places the dial
 * between the left and right markers, and the raw Z rotation is copied to the vehicle model's Z
 * euler angle.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

public class RolloverPreventionScreen : SpecialScreen
{
    [SerializeField]
    private Transform dial;

    [SerializeField]
    private Transform leftPosition;

    [SerializeField]
    private Transform rightPosition;

    [SerializeField]
    private Transform vehicle;

    private float normalizedSpeed;
    private float zRotation;

    ISensorController sensorController;

    /// <summary>
    /// The sensor controller is fetched once, at injection, from the main vehicle's interior
    /// components.
    /// </summary>
    [Inject]
    private void Inject(IVehicleService vehicleService)
    {
        sensorController = 
            vehicleService.MainVehicle
            .Dynamics.GetInteriorComponent<ISensorController>();
    }

    private void Update()
    {
        normalizedSpeed = sensorController.SpeedNormalized;
        zRotation = sensorController.RotationRaw.z;

        // Lerp clamps its factor to [0, 1]: a speed of 0.5 puts the dial midway, and values
        // outside the range pin it to an end.
        dial.position = Vector3.Lerp(leftPosition.position, rightPosition.position, normalizedSpeed);
        vehicle.eulerAngles = new Vector3(vehicle.eulerAngles.x, vehicle.eulerAngles.y, zRotation);
    }
}
