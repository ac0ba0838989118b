/*
 * Picks rabbit or turtle mode for a bulldozer every frame from its hand-accelerator input: above
 * switchModeRatio gives Rabbit, otherwise Turtle.
 */
using UnityEngine;
using VehicleDynamics;

public class BulldozerRabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehicleReliant {

    public RabbitTurtleControl.Mode CurrentMode { get; private set; }

    [SerializeField] private float switchModeRatio = 0.75f;
    private IBulldozer bulldozerVehicle;
    private Vehicle vehicle;

    public void SetVehicle(Vehicle vehicle) {
        this.bulldozerVehicle = vehicle.GetInteriorComponent<IBulldozer>();
        // Turtle is set here without the engine check that SetMode applies.
        this.CurrentMode = RabbitTurtleControl.Mode.Turtle;
        this.vehicle = vehicle;
    }
    public void SetMode(RabbitTurtleControl.Mode newMode) {
        // While the engine is not working, the mode stays as it was.
        if (Utils.IsEngineWorking(this.vehicle.VehicleBase)) {
            this.CurrentMode = newMode;
        }
    }
    private void Update() {
        if (this.bulldozerVehicle != null) {
            this.CheckHandAcceleratorRatio();
        }
    }
    private void CheckHandAcceleratorRatio() {
        // The comparison is strict, so with the default ratio an input of 0.75 gives Turtle and
        // 0.8 gives Rabbit.
        if (this.bulldozerVehicle.IdleControlInput > this.switchModeRatio) {
            this.SetMode(RabbitTurtleControl.Mode.Rabbit);
        } else {
            this.SetMode(RabbitTurtleControl.Mode.Turtle);
        }
    }
}
