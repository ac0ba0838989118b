/*
 * Tests that start the forklift cockpit, drive it with scripted input, and then check a pallet's
 * merged state, its position and the data bus's CargosMoved value. The carry test reads its script
 * from Pallets.txt and runs it in two stretches. PalletAt picks the pallet that stands near x = 0
 * at a given z.
 */
using System.IO;
using System.Linq;
using TellaDor.Services;
using Tellador.DynamicObject.AGX;
using UnityEngine;
using Xunit;
using Cockpit = MachineTests.Cockpit;

// The forklift's pallets, made by the scene's dynamic objects manager, taken on its tines and
// counted by the cargo module when it sets one down far enough from where it took it.
public class PalletTests
{
    /// <summary>
    /// Returns the boxed bus value, or null when CargosMoved was never written, so a pallet that is
    /// not counted shows as null rather than 0.
    /// </summary>
    static object CargosMoved() => Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(DataBusKey.CargosMoved, out var moved) ? moved.Value : null;

    /// <summary>
    /// Single throws unless exactly one pallet lies within 1 m of x = 0 and of the given z.
    /// </summary>
    static PalletSet PalletAt(float z) => Object.FindObjectsOfType<PalletSet>().Single(p => Mathf.Abs(p.transform.position.x) < 1f && Mathf.Abs(p.transform.position.z - z) < 1f);

    [Fact]
    public void TheForkliftCarriesAPalletFromAreaAToAreaBAndTheCargoModuleCountsIt()
    {
        // Blank lines and lines starting with # are dropped, and runs of spaces collapse to one,
        // so that Drive's split sees three fields.
        var lines = File.ReadAllLines(Path.Combine(Application.dataPath, "Pallets.txt")).Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
            .Select(l => string.Join(" ", l.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))).ToArray();
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(MachineTests.ExerciseWith(Host.Vehicles.Forklift)))
        {
            cockpit.Drive(0.5f);
            // Two pallets report their move by distance.
            Assert.Equal(2, Object.FindObjectsOfType<PalletSet>().Count(p => p.NotificationMode == TellaDor.Cargo.CargoMovedNotificationMode.DISTANCE_MODE));
            var pallet = PalletAt(Host.Pallets.Places[0].z);
            cockpit.Drive(8f, lines);
            Assert.False(pallet.IsMerged); // on the tines, lifted on the way to area B
            Assert.True(pallet.transform.position.y > 0.2f);
            // The same script is replayed shifted 8 s earlier, so a line at 9.5 becomes "1.5 …".
            // Lines that already ran turn negative and are dropped by their leading "-".
            cockpit.Drive(6f, lines.Select(l => (float.Parse(l.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture) - 8f).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + l.Split(' ', 2)[1])
                .Where(l => !l.StartsWith("-")).ToArray());
            Assert.True(pallet.IsMerged);
            Assert.InRange(pallet.transform.position.z, Host.Pallets.AreaB.z - 1.5f, Host.Pallets.AreaB.z + 1.5f);
            // The pallet rests low on the ground once it is set down.
            Assert.InRange(pallet.transform.position.y, 0.06f, 0.08f);
            Assert.True(log.Has("Entrado en Zona UnloadingArea B"));
            Assert.Equal(1, CargosMoved());
        }
    }

    [Fact]
    public void APalletThatTheTinesPassUnderWithoutLiftingItIsNotCounted()
    {
        using (var cockpit = new Cockpit(MachineTests.ExerciseWith(Host.Vehicles.Forklift)))
        {
            cockpit.Drive(0.5f);
            var pallet = PalletAt(Host.Pallets.Places[0].z);
            // The engine starts and the throttle is held from 1 s to 4 s with no lift input, then
            // the forklift brakes.
            cockpit.Drive(8f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.9 Vehicle_Key2 0", "1 Vehicle_Throttle 1", "4 Vehicle_Throttle 0", "4 Vehicle_Brake 1");
            Assert.True(pallet.IsMerged); // split while in the tines' sensor, merged again once out of it
            // Its z is unchanged to two decimals.
            Assert.Equal(Host.Pallets.Places[0].z, pallet.transform.position.z, 2);
            Assert.Null(CargosMoved());
        }
    }

    // The product's other loads (its exercise 2), each from the prefab of its own weight
    [Fact]
    public void TheNormalAndTheHeavyWrappedPackagesAreEachMadeFromTheirOwnPrefab()
    {
        var exercise = MachineTests.ExerciseWith(Host.Vehicles.Forklift);
        exercise["EXERCISE_ID"] = "2";
        using (var cockpit = new Cockpit(exercise))
        {
            cockpit.Drive(0.5f);
            var names = Object.FindObjectsOfType<PalletSet>().Select(p => p.name).ToList();
            // Unity's Instantiate appends "(Clone)" to the prefab's name.
            Assert.Contains(Tellador.DynamicObject.Descriptors.BaseDynamicObjectDescriptor.PALLET_NORMAL_MERGEDBOXES_WRAPPED_NAME + "(Clone)", names);
            Assert.Contains(Tellador.DynamicObject.Descriptors.BaseDynamicObjectDescriptor.PALLET_HEAVY_MERGEDBOXES_WRAPPED_NAME + "(Clone)", names);
        }
    }
}
