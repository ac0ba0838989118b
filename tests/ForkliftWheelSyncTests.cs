using System.Linq;
using UnityEngine;
using Xunit;
using Cockpit = MachineTests.Cockpit;

public class ForkliftWheelSyncTests
{
    // The forklift's wheels on the network: AGXWheelSync takes their joints from the forklift's AGX wheels (its IWheels)
    // once the machine is ready, and sends their angles by command, which the server hands on by RPC to the clients.
    [Fact]
    public void TheForkliftsWheelSyncSendsTheAnglesOfItsWheelsJoints()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(MachineTests.ExerciseWith(Host.Vehicles.Forklift)))
        {
            // One second lets the machine become ready, so the sync has taken its wheel joints
            // before they are read.
            cockpit.Drive(1f);
            var sync = Object.FindObjectOfType<AGXWheelSync>();
            Assert.Equal(new[] { "FrontLeftAxle", "FrontRightAxle", "RearLeftAxle", "RearRightAxle" }, sync.wheels.Select(w => w.AngSpeedConstraint.name));
            // Only the rear wheels steer: the front ones have no steer constraint, so the
            // null-conditional yields null for them.
            Assert.Equal(new[] { null, null, "RearLeftSteer", "RearRightSteer" }, sync.wheels.Select(w => w.SteerConstraint?.name));
            // Wheel 0 is FrontLeftAxle, by the order asserted above.
            Assert.True(log.Has("AGXWheelSync netId " + sync.netId + ": RPC RpcReceiveWheel(0, "));
            Assert.True(log.Has("AGXWheelSync netId " + sync.netId + ": RPC RpcFinishStream("));
        }
    }
}
