/*
 * Boots the terrain excavator exercise, waits for the orchestrator and turns the key. It then
 * plays timed swing, bucket, boom, horn and cargo inputs, checking the cargo in the unload zones,
 * the shovel cycle's counts and which infractions are logged. Each scripted sequence ends by
 * setting its actions back to zero on player 0, so no held input carries over.
 */
using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using Xunit;

// The AGX deformable terrain service with the scenery's cargo
// manager, the shovel's cycle counter and the detector of the unloads, in the excavator's exercise of a product with
// a deformable surface (data/Exercise_CAT_374_Terrain.xml).
public class TerrainCargoTests
{
    static void Start()
    {
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_374_Terrain.xml")));
        var orchestrator = Host.Boot.Context.Container.Resolve<IOrchestrator>();
        // Waits at most 600 frames. If the orchestrator is still not ready, the start goes on and
        // the later checks fail instead of hanging.
        for (int i = 0; i < 600 && !orchestrator.OrchestratorReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
        // Key1 on, then a short Key2 press, starts the engine before any scripted work.
        HudTests.Drive(1f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
    }

    static void LoadSwingAndUnload(int firstSwing)
    {
        // The sign of firstSwing picks the direction. The arm swings for 4 s, takes its load at
        // 4.1 s and swings back the opposite way from 4.3 s to 7.9 s. The bucket then tips for 1.5
        // s, and the rest of the 17 s lets the load settle.
        HudTests.Drive(17f, "0 Machinery_Swing " + firstSwing, "4 Machinery_Swing 0", "4.1 Cargo_Weight50 1", "4.2 Cargo_Weight50 0",
            "4.3 Machinery_Swing " + -firstSwing, "7.9 Machinery_Swing 0", "8 Machinery_Bucket 1", "9.5 Machinery_Bucket 0");
        foreach (var action in new[] { "Machinery_Swing", "Machinery_Bucket", "Cargo_Weight50", "Vehicle_Key1" })
            Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
    }

    [Fact]
    public void TheExcavatorsLoadPouredInTheDumperIsToldByTheCargoManagerAndCountedByItsCycle()
    {
        using (var log = new LogCapture())
        {
            Start();
            var service = Host.Boot.Context.Container.Resolve<IDeformableTerrainsOperationsService>();
            // The exact AGX service must be bound, not merely some terrain service.
            Assert.IsType<DeformableTerrainAGXService>(service);
            Assert.True(service.IsServiceReady);
            LoadSwingAndUnload(-1);
            // The cast to the concrete manager reaches its unload zones; Single requires exactly
            // one zone with id 1.
            var zone = ((SceneryCargoManager)service.GetSceneryCargoManager()).GetUnloadZoneContainers.Single(z => z.id == 1);
            // The same 5625 shows up in the zone, in the manager's unloaded total and in the
            // cycle's cargo moved, so the one load is counted whole in each.
            Assert.Equal(5625f, zone.Cargo);
            Assert.Equal(5625f, service.GetSceneryCargoManager().CargoUnloaded);
            var cycle = (ShovelCycleComponent)Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.GetComponentInVehicle<IShovelCycle>();
            Assert.Equal(1, cycle.CurrentLoadCycle.TruckUnloads);
            Assert.Equal(5625, cycle.CargosMoved);
            Assert.True(log.Has("Cargo at "));
            // Unloaded swinging left from where it loaded, 0.5 m above the body: not scored
            Assert.False(log.Has("Infraction TurnedRightOnUnloadAGX"));
            Assert.False(log.Has("Infraction UnloadingCargoFromHighAGX"));
            // The exercise's end keeps the truck's cycle in its results
            HudTests.Drive(1f, "0 Exercise_EscapePressed 1", "0.1 Exercise_EscapePressed 0");
            // The results written at the end report the one cycle.
            Assert.True(log.Has("shovel cycles 1"));
        }
    }

    [Fact]
    public void AnUnloadAfterSwingingRightFromWhereTheBucketLoadedIsScored()
    {
        using (var log = new LogCapture())
        {
            Start();
            // Swinging right first means the return to the truck runs the other way, which is the
            // case this fact expects to be scored.
            LoadSwingAndUnload(1);
            Assert.True(log.Has("Infraction TurnedRightOnUnloadAGX (13, Security)"));
            Assert.False(log.Has("Infraction UnloadingCargoFromHighAGX"));
            // Exactly one security infraction is counted, with no other one added in the same
            // category.
            Assert.Equal(1, Host.Boot.Context.Container.Resolve<IInfractionService>().Count(Category.Security));
        }
    }

    [Fact]
    public void TheTruckThatTheHornParksSentAwayHardlyLoadedIsScored()
    {
        using (var log = new LogCapture())
        {
            Start();
            // The horn with the bucket empty parks no truck; loaded, it has the traffic park one ahead on the left
            HudTests.Drive(12f, "0 Vehicle_Horn 1", "0.1 Vehicle_Horn 0", "0.2 Cargo_Weight50 1", "0.3 Cargo_Weight50 0",
                "0.4 Vehicle_Horn 1", "0.5 Vehicle_Horn 0", "0.6 Machinery_Swing 1", "4.2 Machinery_Swing 0",
                "4.3 Machinery_Bucket 1", "5.8 Machinery_Bucket 0", "11.5 Machinery_EndOfTruck 1", "11.6 Machinery_EndOfTruck 0");
            foreach (var action in new[] { "Vehicle_Horn", "Machinery_Swing", "Machinery_Bucket", "Machinery_EndOfTruck", "Cargo_Weight50", "Vehicle_Key1" })
                Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
            // This is the message logged for the first horn press, made with the bucket still
            // empty.
            Assert.True(log.Has("No hay suficiente carga"));
            // The truck body is 14 % full when it is closed and sent away, which is what the
            // low-load infraction below scores.
            Assert.True(log.Has("zone TruckBody (id 2), 14 % full"));
            Assert.True(log.Has("Infraction ClosingTruckWithLowLoadAGX (15, Efficiency)"));
        }
    }

    [Fact]
    public void AnUnloadFromHighAboveTheTruckIsScored()
    {
        using (var log = new LogCapture())
        {
            Start();
            // The boom raised, the bucket is 9 m up: 6.5 m above the dumper's body
            HudTests.Drive(4f, "0 Cargo_Weight50 1", "0.1 Cargo_Weight50 0", "0.2 Machinery_Boom 1", "1.2 Machinery_Boom 0",
                "1.3 Machinery_Bucket 1", "2.8 Machinery_Bucket 0");
            foreach (var action in new[] { "Machinery_Boom", "Machinery_Bucket", "Cargo_Weight50", "Vehicle_Key1" })
                Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
            // Only the height rule fires; the swing rule stays silent because there was no swing.
            Assert.True(log.Has("Infraction UnloadingCargoFromHighAGX (14, Security)"));
            Assert.False(log.Has("Infraction TurnedRightOnUnloadAGX"));
        }
    }
}
