/*
 * Sets the maximum track rpm of a hydraulic tracked vehicle by mode: turtleRpm for Turtle and
 * RabbitRpm for Rabbit. Unlike the other mode controls, it has no engine check.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics;
using VehiclePhysics.Specialized;

public class TrackVehicleRabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehiclePhysicsReliant {
    private VPHydraulicTrackedVehicleController vehicleController;
    public RabbitTurtleControl.Mode CurrentMode { get; private set; }

    public float turtleRpm = 7;
    public float RabbitRpm = 14;
    public void SetVehiclePhysics(VehicleBase vehiclebase) {
        this.vehicleController = (VPHydraulicTrackedVehicleController) vehiclebase;
    }

    public void SetMode(RabbitTurtleControl.Mode newMode) {
        var oldMode = this.CurrentMode;
        this.CurrentMode = newMode;
        // CurrentMode starts at Turtle, the enum's zero value, so a first SetMode(Turtle) leaves
        // maxTrackRpm unchanged.
        if (oldMode != this.CurrentMode) {
            this.OnModeChanged();
        }
    }

    private void OnModeChanged() {
        if (this.CurrentMode == RabbitTurtleControl.Mode.Turtle) {
            vehicleController.maxTrackRpm = this.turtleRpm;
        } else {
            vehicleController.maxTrackRpm = this.RabbitRpm;
        }
    }
}
