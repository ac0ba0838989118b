using System.IO;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using static VppTests;

// The VPP dumper (the mining truck): the exercise's load in its box, which pours out into its container as the box tips.
public class VppDumperTests
{
    [Fact]
    public void TheMiningTrucksBoxTipsOnlyWithTheEngineOnAndPoursOutTheExercisesLoad()
    {
        Start("Exercise_Caterpillar_798AC.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            var dumper = truck.Dynamics.GetInteriorComponent<IDumper>();
            var load = truck.Dynamics.GetInteriorComponent<ILoad>();
            var container = truck.GetComponentInVehicle<UnloadZoneContainer>();
            var stones = truck.GetComponentInVehicle<DumperVPPDescriptor>().fxParticlesEmptiyingStones;
            // The exercise's WEIGHT_CHARGE gives a load of 0.6. The container starts with the same
            // cargo, to the unit.
            Assert.Equal(0.6f, load.LoadValueNormalized, 3);
            Assert.Equal(load.GetCurrentLoad(), container.Cargo, 0);
            // The lever does nothing with the engine off
            HudTests.Drive(1f, "0 Machinery_FixDumpUp 1");
            // Machinery_FixDumpUp is not released here and stays at 1, so the box rises in the
            // next drive as soon as the engine runs.
            Assert.Equal(0f, dumper.DumpPosition);
            using (var log = new LogCapture())
            {
                HudTests.Drive(6.5f, "0 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.6 Vehicle_Key2 0");
                // The box's hydraulics sound as it rises (DumperBucketAudioManager)
                Assert.True(log.Has("Sound Arm_Pull_On starts on the machine"));
            }
            Assert.InRange(dumper.DumpPosition, 0.45f, 0.95f);
            // The load follows the box: at DumpPosition 0.7 the normalized load is 0.3, to two
            // decimals.
            Assert.Equal(1f - dumper.DumpPosition, load.LoadValueNormalized, 2);
            Assert.True(stones.isPlaying);
            // The container's cargo follows the load as it pours out.
            Assert.Equal(load.GetCurrentLoad(), container.Cargo, 0);
            HudTests.Drive(6f);
            Assert.Equal(1f, dumper.DumpPosition);
            Assert.Equal(0f, load.LoadValueNormalized);
            Assert.Equal(0f, container.Cargo);
            Assert.False(stones.isPlaying);
            // The lever in drive with the box up engages D1 only (the 798's gearbox)
            HudTests.Drive(1f, "0 Vehicle_Brake 1", "0.2 Gearbox_Drive 1", "0.3 Gearbox_Drive 0");
            Assert.Equal(GearboxAutomaticGear.D1, truck.Dynamics.GetInteriorComponent<IGearbox>().GetAutomaticMode());

            // An exercise that sets no load: the box rises empty
            var exercise = Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_Caterpillar_798AC.xml"));
            // With WEIGHT_CHARGE removed, the exercise sets no load.
            exercise.Remove("WEIGHT_CHARGE");
            Host.Boot.Start(exercise);
            // Waits up to 600 frames for the new vehicle. The service is not required to be ready.
            for (int i = 0; i < 600 && !Vehicles().IsServiceReady; i++)
                EngineLoop.Frame(Host.Program.FrameStep);
            // The restart builds a new vehicle, so its load component is looked up again.
            load = Vehicles().MainVehicle.Dynamics.GetInteriorComponent<ILoad>();
            Assert.Equal(0f, load.LoadValueNormalized);
            Assert.Equal(0f, Vehicles().MainVehicle.GetComponentInVehicle<UnloadZoneContainer>().Cargo);
        }
        finally
        {
            // Held actions would carry into the next test, so they are zeroed even when an assert
            // fails.
            Release("Vehicle_Key1", "Machinery_FixDumpUp", "Vehicle_Brake");
        }
    }
}
