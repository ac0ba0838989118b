/*
 * Switches a VPVehicleController between a speed-limited turtle mode and an unlimited rabbit mode.
 * SetVehiclePhysics starts it in Rabbit. Later SetMode calls take effect only while the engine
 * works, and limiter settings are reapplied only when the mode actually changes.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics;

public class RabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehiclePhysicsReliant {
    public enum Mode { Turtle = 0, Rabbit = 1 }

    public float turtleSpeedInKmH = 25f;

    private VPVehicleController vehicleController;

    public RabbitTurtleControl.Mode CurrentMode { get; private set; }

    public void SetVehiclePhysics(VehicleBase vehiclebase) {
        this.vehicleController = (VPVehicleController) vehiclebase;
        this.CurrentMode = Mode.Rabbit;
        // OnModeChanged runs before the unit change below, but in Rabbit mode it only turns the
        // limiter off, so the km/h value is never applied.
        this.OnModeChanged();
        // Converts km/h to metres per second, so the default 25 becomes about 6.94.
        this.turtleSpeedInKmH = this.turtleSpeedInKmH / 3.6f;
    }


    public void SetMode(RabbitTurtleControl.Mode newMode) {
        if (Utils.IsEngineWorking(this.vehicleController)) {
            var oldMode = this.CurrentMode;
            this.CurrentMode = newMode;
            if (oldMode != this.CurrentMode) {
                this.OnModeChanged();
            }
        }
    }

    private void OnModeChanged() {
        if (this.CurrentMode == Mode.Turtle) {
            this.vehicleController.speedControl.speedLimiter = true;
            this.vehicleController.speedControl.speedLimit = this.turtleSpeedInKmH;
        } else {
            this.vehicleController.speedControl.speedLimiter = false;
        }
    }
}
