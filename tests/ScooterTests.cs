/*
 * Runs the scooter in the Mine scenario. The key sequence starts its engine only while the rear
 * brake input is held. At a standstill the lean input rolls only the rider's body; once the
 * scooter is moving, a lean turns its physics body.
 */
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The scooter's ignition (ScooterIgnitionInput) starts only with the rear brake held.
public class ScooterTests
{
    [Fact]
    public void TheScooterStartsOnlyWithTheRearBrakeHeld()
    {
        var exercise = ExerciseWith(Host.Vehicles.Scooter);
        // The scenario is overridden on the exercise map before the cockpit is built from it.
        exercise["SCENARIO"] = "Mine";
        using (var cockpit = new Cockpit(exercise))
        {
            var engine = Machine().GetInteriorComponent<IEngine>();
            cockpit.Drive(1f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            Assert.False(engine.IsWorking());
            // The same key sequence as before, now with the rear brake held from time 0.
            cockpit.Drive(1f, "0 Motorcycle_RearBrake 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            Assert.True(engine.IsWorking());
        }
    }

    [Fact]
    public void TheRidersLeanOnTheSeatSensorsLeansTheRiderAndRidingTurnsTheScooter()
    {
        var exercise = ExerciseWith(Host.Vehicles.Scooter);
        exercise["SCENARIO"] = "Mine";
        using (var cockpit = new Cockpit(exercise))
        {
            var body = ((UnityEngine.Component)Machine()).GetComponentInChildren<BodyLeanDescriptor>().body;
            var physics = body.parent;
            // standing, only the rider leans
            cockpit.Drive(1f, "0 Motorcycle_RearBrake 1", "0.2 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.6 Motorcycle_RearBrake 0",
                "0.7 Motorcycle_Lean 0.5");
            // The brake is released at 0.6 s, so the 0.5 lean at 0.7 s is applied standing. It
            // rolls the body to -8.5 degrees; DeltaAngle folds a local angle near 351.5 back into
            // the signed range.
            Assert.Equal(-8.5f, UnityEngine.Mathf.DeltaAngle(0f, body.localEulerAngles.z), 1);
            // A forward vector with no x component means the physics body has not turned.
            Assert.Equal(0f, physics.forward.x, 2);
            // The lean is cleared, first gear is taken and full throttle given. A slight 0.05 lean
            // comes only at 3 s, when the scooter is already moving.
            cockpit.Drive(4f, "0 Motorcycle_Lean 0", "0 Gearbox_GearShiftUp 1", "0.1 Gearbox_GearShiftUp 0", "0.2 Vehicle_Throttle 1", "3 Motorcycle_Lean 0.05");
            Assert.True(physics.forward.x > 0.05f);
        }
    }
}
