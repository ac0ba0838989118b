using System.Linq;
using TellaDor.Services.Infraction;
using Xunit;
using static VppTests;

// The AGX contacts of two solid boxes: the dumper's chassis crosses the mud of its exercise 3 and runs into its cone, its
// collision listener tells the machine's body, and the collision detector raises the cone's infraction; a drive that
// stops short does not.
public class ContactsTests
{
    /// <summary>
    /// Two runs from the same exercise: the cone drive must raise the collision, and the drive that
    /// stops short must not.
    /// </summary>
    [Fact]
    public void RunningIntoTheConeRaisesTheCollisionAndACleanDriveDoesNot()
    {
        using (var log = new LogCapture())
        {
            Start("Exercise_CAT_775G_Cone.xml");
            try
            {
                HudTests.Drive(12f, CraneTests.Lines("Cone.txt"));
                Assert.True(log.Has("Infraction CollisionWithConeAGX (420, Security)"));
                // the mud on the way swapped the chassis' material and gave it back
                Assert.True(log.Has("Material change! Chassis[Chassis] -> SteelOnMud"));
                Assert.True(log.Has("Material change! Chassis[Chassis] -> Steel"));
                // Exactly one Security infraction after the cone drive, so the collision is the
                // only Security infraction this drive may raise.
                Assert.Equal(1, Host.Boot.Context.Container.Resolve<IInfractionService>().Count(Category.Security));
            }
            finally
            {
                // Released in finally so a failed assert leaves no key, throttle or brake held for
                // the second run.
                Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Brake");
            }
        }
        // A fresh capture and a fresh start, so the first run's lines cannot satisfy the second
        // run's asserts.
        using (var log = new LogCapture())
        {
            Start("Exercise_CAT_775G_Cone.xml");
            try
            {
                HudTests.Drive(9f, CraneTests.Lines("Drive.txt"));
                // The detector is enabled here too, so the missing infraction below means no
                // collision, not an inactive detector.
                Assert.True(log.Has("[Infractions] CollisionWithConeAGX enabled"));
                Assert.False(log.Lines.Exists(l => l.StartsWith("Infraction CollisionWithConeAGX")));
            }
            finally
            {
                Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Brake");
            }
        }
    }
}
