using System.Linq;
using TellaDor.Cargo;
using VehiclePhysics.Specialized;
using Xunit;
using static MachineTests;

// The aerial platform (VPP's AerialControl, set through its inspector input) and the reach stacker's spreader
// (SpreaderController on configurable joints, its twist locks gripping a container).
public class AerialSpreaderTests
{
    [Fact]
    public void TheStabilisersGoDownAndTheLadderRaisesTheBasket()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.AerialPlatform)))
        {
            var aerial = Machine().GetInteriorComponent<AerialControl>();
            var basket = aerial.GetComponent<PlatformTargetReferenceDescriptor>().PlatformTarget;
            var foot = aerial.stabilizerPistonRR.transform;
            float footHeight = foot.position.y, basketHeight = basket.position.y;
            cockpit.Drive(4f, "0 Machinery_StabilizerLeft 1", "2 Machinery_StabilizerLeft 0", "2 Machinery_StabilizerRight 1", "4 Machinery_StabilizerRight 0");
            Assert.Equal(0.2f, aerial.stabilizerExtensionRR.transform.localPosition.x - 1.1f, 1);
            Assert.Equal(-0.2f, foot.position.y - footHeight, 1);
            cockpit.Drive(4f, "0 Machinery_Boom 1", "0 Machinery_Bucket 1", "2 Machinery_Boom 0", "2 Machinery_Stick 1", "4 Machinery_Stick 0");
            Assert.InRange(aerial.aerialElevation.angle, 38f, 42f);
            Assert.True(aerial.aerialBasket.angle > 60f);
            Assert.True(basket.position.y - basketHeight > 5f);
        }
    }

    [Fact]
    public void TheTwistLocksGripTheContainerOnlyInItsCastings()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.ReachStacker)))
        {
            var container = UnityEngine.Object.FindObjectOfType<ContainerDescriptor>().transform;
            var head = Machine().GetInteriorComponent<VehicleDynamics.ISpreader>().GetSpreader();
            float ground = container.position.y;
            // out over it and the locks turned, but the head across the container: nothing to grip
            cockpit.Drive(4f, "0 LogSim_ForwardShift 1", "2 LogSim_ForwardShift 0", "2 LogSim_ForkOpenClose 1", "4 LogSim_ForkOpenClose 0");
            cockpit.Drive(2f, "0 LogSim_AccesorieControl 1", "1 LogSim_AccesorieControl 0");
            Assert.Null(head.GetComponent<Host.Vehicles.TwistLocks>().Held);
            // turned along it, locked and lifted
            cockpit.Drive(6f, "0 LogSim_SideShift 1", "3 LogSim_SideShift 0", "3.5 LogSim_AccesorieControl 1", "5 LogSim_Lift 1", "5 LogSim_Tilt 1");
            cockpit.Drive(1f, "0.5 LogSim_Lift 0", "0.5 LogSim_Tilt 0");
            Assert.Equal(container, head.GetComponentsInChildren<ContainerDescriptor>().Single().transform);
            Assert.True(container.position.y - ground > 2f);
        }
    }
}
