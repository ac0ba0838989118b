/*
 * Drives the tracked excavator on its road wheels through the cockpit's timed input lines. With
 * the engine off, the tracks' levers leave it still. After the key sequence they move it, and
 * releasing one lever turns the front steer joint. Letting go of the drive slows it while the boom
 * input still extends its cylinder.
 */
using System;
using System.Linq;
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The excavator on the code's road wheels (JCB 220X: ExcavatorDriveTrainWheels, ExcavatorWheelsSteering,
// TracksExcavatorController), chosen by the exercise, driven on its tracks' levers and its arm worked.
public class RoadWheelsExcavatorTests
{
    [Fact]
    public void TheTracksLeversDriveOnlyWithTheEngineOnTurnTheRoadWheelsAndLetGoBrake()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.RoadWheelsExcavator)))
        {
            var body = Machine().GetInteriorComponent<IVehicleRigidbody>();
            // The engine is still off, so full travel on both levers must leave the speed at
            // exactly zero.
            cockpit.Drive(1f, "0 Machinery_LeftTrack 1", "0 Machinery_RightTrack 1");
            Assert.Equal(0f, body.SpeedInKilometersPerHour());
            // Both levers are zeroed first so the key turn starts from rest. Releasing only the
            // right lever at 2.5 s makes the two tracks differ, and that is what swings the front
            // steer joint.
            cockpit.Drive(3f, "0 Machinery_LeftTrack 0", "0 Machinery_RightTrack 0", "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1",
                "0.4 Vehicle_Key2 0", "0.5 Machinery_LeftTrack 1", "0.5 Machinery_RightTrack 1", "2.5 Machinery_RightTrack 0");
            Assert.IsType<VehicleDynamics.AGX.TracksExcavatorController>(Machine().GetInteriorComponent<IExcavatorAGX>());
            float speed = body.SpeedInKilometersPerHour();
            Assert.True(speed > 2f);
            Assert.True(Math.Abs(((UnityEngine.Component)Machine()).GetComponentsInChildren<AGXUnity.Constraint>(true)
                .First(c => c.name == "LeftFrontSteer").GetCurrentAngle(AGXUnity.Constraint.ControllerType.Angular)) > 0.2f);
            // Dropping the left lever too releases the drive. Within one second the speed must
            // fall more than 2 below the reading taken above, while the boom input, given at the
            // same instant, still works the arm.
            cockpit.Drive(1f, "0 Machinery_LeftTrack 0", "0 Machinery_Boom 1");
            Assert.True(body.SpeedInKilometersPerHour() < speed - 2f);
            Assert.True(Joint("BoomCylinder") > 0.5f);
        }
    }
}
