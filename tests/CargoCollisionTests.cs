using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Cockpit = MachineTests.Cockpit;
using static VppTests;

// The forklift's pallet packages: a body of their own that hears the props they run into (CargoCollisionListenerAGX), and
// the damaged load detector that the collisions' cargo plugin tells (AlgoryxCargoBrokenInfraction); the dumper's entry to
// the mine through its gate, outside then inside, heard by its chassis' listener (AlgoryxForbiddenEntry); the forklift's
// chassis that touches a prop (ForbiddenContactInfraction).
public class CargoCollisionTests
{
    [Fact]
    public void ThePackagesCarriedIntoThePostDamageTheLoadAndTakingThePalletDoesNot()
    {
        // Blank and # lines are dropped, and runs of spaces are collapsed so that a later Split('
        // ') finds the time at [0].
        var lines = File.ReadAllLines(Path.Combine(Application.dataPath, "PalletPost.txt")).Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
            .Select(l => string.Join(" ", l.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))).ToArray();
        var exercise = MachineTests.ExerciseWith(Host.Vehicles.Forklift);
        exercise["EXERCISE_ID"] = Host.Pallets.PostExercise;
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(exercise))
        {
            // Taken on the tines and lifted, the packages ride on the pallet and hit nothing
            cockpit.Drive(6.4f, lines);
            // The pallet near x 0 is the one taken, and Single throws if there is not exactly one.
            var pallet = Object.FindObjectsOfType<Tellador.DynamicObject.AGX.PalletSet>().Single(p => Mathf.Abs(p.transform.position.x) < 1f);
            Assert.True(pallet.transform.position.y > 0.2f);
            // The packages ride 0.27 m above the pallet's origin, compared to one decimal.
            Assert.Equal(pallet.transform.position.y + 0.27f, pallet.Packages[0].transform.position.y, 1);
            Assert.False(log.Has("Collision between"));
            Assert.False(log.Has("Infraction DamagedLoad"));
            Assert.False(log.Has("Infraction ForbiddenContact"));
            // The same lines are shifted back by 6.4 s, so "7.0 A 1" becomes "0.6 A 1", while "2 A
            // 1" becomes "-4.4 A 1" and is dropped.
            cockpit.Drive(4f, lines.Select(l => (float.Parse(l.Split(' ')[0], CultureInfo.InvariantCulture) - 6.4f).ToString(CultureInfo.InvariantCulture) + " " + l.Split(' ', 2)[1])
                .Where(l => !l.StartsWith("-")).ToArray());
            Assert.True(log.Has("CargoCollisionListenerAGX Collision between: Packages"));
            Assert.Contains(log.Lines, l => l.Contains("and Post with tags: ,StaticAGXProp"));
            // The damaged load must be scored once, however many collisions are logged.
            Assert.Single(log.Lines, l => l.StartsWith("Infraction DamagedLoad (41, Security)"));
            // the chassis behind them runs into the post too (ForbiddenContactAGX, the machine's IForbiddenContact)
            Assert.Single(log.Lines, l => l.StartsWith("Infraction ForbiddenContact (428, Security)"));
        }
    }

    [Fact]
    public void TheDumperThroughTheMineGateOutsideThenInsideEntersForbiddenAndACleanDriveDoesNot()
    {
        // Entering through the cone gives one ForbiddenEntry, and the clean drive gives none.
        foreach (var (input, seconds, entered) in new[] { ("Cone.txt", 10f, true), ("Drive.txt", 9f, false) })
            using (var log = new LogCapture())
            {
                Start("Exercise_CAT_775G_Gate.xml");
                try
                {
                    HudTests.Drive(seconds, CraneTests.Lines(input));
                    Assert.True(log.Has("[Infractions] ForbiddenEntry enabled"));
                    Assert.Equal(entered ? 1 : 0, log.Lines.Count(l => l.StartsWith("Infraction ForbiddenEntry (40, Security)")));
                }
                finally
                {
                    // This runs in finally, so each run starts with nothing held.
                    Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Brake");
                }
            }
    }
}
