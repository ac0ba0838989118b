/*
 * Starts an exercise with the aerial platform, drives it through the shared cockpit with timed
 * input lines, and measures the stabiliser foot, the ladder's angles and the basket's height
 * against the values read before the drive. The check on the ladder and basket comes only after
 * the stabilisers are down.
 */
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
            // Each line is seconds from this drive's start, action and value, so the left
            // stabiliser is held from 0 to 2 s and the right from 2 to 4 s.
            cockpit.Drive(4f, "0 Machinery_StabilizerLeft 1", "2 Machinery_StabilizerLeft 0", "2 Machinery_StabilizerRight 1", "4 Machinery_StabilizerRight 0");
            // Rounded to one decimal place, the extension's local x must be 1.3.
            Assert.Equal(0.2f, aerial.stabilizerExtensionRR.transform.localPosition.x - 1.1f, 1);
            Assert.Equal(-0.2f, foot.position.y - footHeight, 1);
            cockpit.Drive(4f, "0 Machinery_Boom 1", "0 Machinery_Bucket 1", "2 Machinery_Boom 0", "2 Machinery_Stick 1", "4 Machinery_Stick 0");
            Assert.InRange(aerial.aerialElevation.angle, 38f, 42f);
            Assert.True(aerial.aerialBasket.angle > 60f);
            Assert.True(basket.position.y - basketHeight > 5f);
        }
    }
}
