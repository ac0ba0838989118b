/*
 * Pushes the vehicle body along its local forward axis with a force that falls linearly with speed
 * and is scaled and signed by the input. No force is applied while the kickstand is mounted.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics;

public class ManeuverController : MonoBehaviour, IVehicleReliant, IManeuver {

    [SerializeField] private float slope = -5;
    [SerializeField] private float maxForce = 10;
    [SerializeField] private float maxSpeed = 1.388889f; // = 5k/m

    [Range(-1, 1)]
    public float input = 0;

    private VehicleBase vehicle;
    public float Input { get { return input; } }
    public float RawForce { get; private set; }
    public Vector3 ResultForce { get; private set; }

    private IKickstand kickstand;

    public void FixedUpdate() {
        if (this.kickstand.IsMounted) {
            this.RawForce = 0f;
            this.ResultForce = Vector3.zero;
            return;
        }
        // Speed is taken as an absolute value, so reversing lowers the force the same way as
        // driving forward.
        float vehicleSpeed = Mathf.Abs(vehicle.speed);
        this.RawForce = this.GetForce(vehicleSpeed);
        this.ResultForce = RawForce * input * Vector3.forward;
        vehicle.cachedRigidbody.AddRelativeForce(this.ResultForce, ForceMode.Force);
    }

    public float GetForce(float speed) {
        float f = this.slope;
        // The line works out to slope·(speed − maxSpeed). With the defaults it gives about 6.94 at
        // speed 0 and about 1.94 at speed 1, and it is clamped to 0 at maxSpeed or above. maxForce
        // caps the result at 10.
        float y = -this.slope * maxSpeed;
        return Mathf.Clamp(f * speed + y, 0, maxForce);
    }

    public void SetInput(float input) {
        // No clamping happens here; the −1..1 range applies only in the Inspector.
        this.input = input;
    }


    public void SetVehicle(Vehicle v) {
        vehicle = v.VehicleBase;
        this.kickstand = v.GetInteriorComponent<IKickstand>();
    }
}
