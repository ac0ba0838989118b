/*
 * Holds the shared driving harness and the tests that drive each kind of machine. Cockpit zeroes
 * every integer-constant action of RewiredActions on player 0 and boots the host with the given or
 * default exercise. It then steps frames until both the vehicle service and the orchestrator
 * report ready, or 600 frames pass. Drive turns lines of "time action value" into an input file
 * timed from the current clock and steps frames, remembering each action so that Dispose can zero
 * it. Machine, ExerciseWith, Joint, StartInDrive and Cockpit are also used by the other test
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// Every kind of machine, driven and worked as the trainee does.
public class MachineTests
{
    /// <summary>
    /// Resolved on every call, so a reference taken before a reboot is not reused.
    /// </summary>
    internal static IVehicle Machine() => Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;

    /// <summary>
    /// A booted host plus held Rewired inputs, scoped by using so that every touched action is
    /// released afterwards.
    /// </summary>
    internal sealed class Cockpit : IDisposable
    {
        /// <summary>
        /// Collects the action names of every Drive line. A HashSet keeps each name once, and
        /// Dispose zeroes exactly these.
        /// </summary>
        readonly HashSet<string> used = new HashSet<string>();

        public Cockpit(Dictionary<string, string> exercise = null)
        {
            // Reflection picks the const int fields of RewiredActions and uses each value as an
            // action id. Every such action starts at 0 whatever an earlier test left held.
            foreach (var action in typeof(RewiredActions).GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                Rewired.ReInput.players.GetPlayer(0).SetActionValue((int)action.GetRawConstantValue(), 0f);
            // A null argument falls back to the default exercise from LoadExercise.
            Host.Boot.Start(exercise ?? Host.Boot.LoadExercise());
            var vehicles = Host.Boot.Context.Container.Resolve<IVehicleService>();
            var orchestrator = Host.Boot.Context.Container.Resolve<IOrchestrator>();
            // Frames run until both services are ready. At 600 frames the loop ends regardless and
            // the test continues.
            for (int i = 0; i < 600 && !(vehicles.IsServiceReady && orchestrator.OrchestratorReady); i++)
                EngineLoop.Frame(Host.Program.FrameStep);
        }

        public void Drive(float seconds, params string[] lines)
        {
            // The start time is captured once and added to every line's time. A call with no lines
            // simply runs frames for the given number of seconds.
            float start = Time.time;
            var input = new Host.InputFile(lines.Select(l =>
            {
                // The split uses a single space, so a line must have exactly one space between
                // fields; one with fewer than three fields throws. For example, with start at
                // 12.5, "0.3 Vehicle_Key2 1" becomes "12.8 Vehicle_Key2 1".
                var p = l.Split(' ');
                used.Add(p[1]);
                return (float.Parse(p[0], CultureInfo.InvariantCulture) + start).ToString(CultureInfo.InvariantCulture) + " " + p[1] + " " + p[2];
            }));
            // Frames are one FrameStep each, so the last frame may run slightly past start plus
            // seconds.
            while (Time.time < start + seconds)
            {
                input.Apply();
                EngineLoop.Frame(Host.Program.FrameStep);
            }
        }

        public void Dispose()
        {
            // Only actions named in a Drive line are zeroed here. The frame after them lets the
            // machine read the released inputs.
            foreach (var action in used)
                Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
            EngineLoop.Frame(Host.Program.FrameStep);
        }
    }

    /// <summary>
    /// The key is turned on at 0.2 s and stays on, the start is pulsed from 0.5 to 0.8 s, and
    /// neutral and then drive are pulsed, leaving the machine in drive by 1.3 s.
    /// </summary>
    internal static readonly string[] StartInDrive = { "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0",
        "1 Gearbox_Neutral 1", "1.1 Gearbox_Neutral 0", "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0" };

    [Fact]
    public void TheDumpersSpeedRisesWithThrottleInGearAndFallsWithTheBrake()
    {
        using (var cockpit = new Cockpit())
        {
            // Append adds full throttle at 1.5 s once the machine is in drive.
            cockpit.Drive(4f, StartInDrive.Append("1.5 Vehicle_Throttle 1").ToArray());
            var body = Machine().GetInteriorComponent<IVehicleRigidbody>();
            float speed = body.SpeedInKilometersPerHour();
            // The 3 to 70 km/h window rules out both standing still and an implausible speed.
            Assert.InRange(speed, 3f, 70f);
            cockpit.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            // After 1.5 s of braking the speed must have fallen by at least 3 km/h.
            Assert.True(body.SpeedInKilometersPerHour() < speed - 3f);
        }
    }

    [Fact]
    public void TheDumperPutInDriveStraightFromParkDrivesOff()
    {
        using (var cockpit = new Cockpit())
        {
            // Drive is selected straight after the start, with no neutral step in between.
            cockpit.Drive(4f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Throttle 1");
            Assert.InRange(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), 3f, 70f);
        }
    }

    [Fact]
    public void TheDumpersLightsFollowTheirSwitchesOnceTheKeyIsIn()
    {
        using (var cockpit = new Cockpit())
        {
            var lights = Host.Boot.Context.Container.Resolve<IVehicleLightsController>();
            // The switch is turned on before the key: the controller is ready, but the dipped beam
            // must stay off.
            cockpit.Drive(0.5f, "0 Lights_Dipped_Beam_Headlights 1");
            Assert.True(lights.IsReady);
            Assert.False(lights.GetLightStatus(VehicleLightsController.LightID.DippedBeam));
            // Turning the key alone is expected to light the dipped beam already switched on, and
            // to leave the full beam off.
            cockpit.Drive(0.5f, "0.1 Vehicle_Key1 1");
            Assert.True(lights.GetLightStatus(VehicleLightsController.LightID.DippedBeam));
            Assert.False(lights.GetLightStatus(VehicleLightsController.LightID.FullBeam));
        }
    }

    [Fact]
    public void AMachineWithNoLightsPieceHasNoLightsToTurnOn()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Forklift)))
        {
            var lights = Host.Boot.Context.Container.Resolve<IVehicleLightsController>();
            cockpit.Drive(0.3f, "0 Lights_Dipped_Beam_Headlights 1");
            Assert.True(lights.IsReady);
            // The forklift has no VehicleLightsDescriptor in the scene, so the dipped beam reads
            // off even though its switch is on.
            Assert.Null(UnityEngine.Object.FindObjectOfType<VehicleLightsDescriptor>());
            Assert.False(lights.GetLightStatus(VehicleLightsController.LightID.DippedBeam));
        }
    }

    [Fact]
    public void AnInjectedLightsFailureTurnsTheHeadlightsOffUntilRepaired()
    {
        using (var cockpit = new Cockpit())
        {
            var lights = Host.Boot.Context.Container.Resolve<IVehicleLightsController>();
            // The key and lights go on at 0, and the lights failure is pulsed from 0.2 to 0.3 s.
            cockpit.Drive(0.5f, "0 Vehicle_Key1 1", "0 Lights_Dipped_Beam_Headlights 1", "0.2 Breakdown_Break_Lights 1", "0.3 Breakdown_Break_Lights 0");
            Assert.True(Machine().GetInteriorComponent<VehicleDynamics.Breakdown.IBreakdownController>() != null);
            Assert.False(lights.GetLightStatus(VehicleLightsController.LightID.DippedBeam));
            // A FixAll pulse is expected to bring the dipped beam back without touching its switch
            // again.
            cockpit.Drive(0.3f, "0 Breakdown_FixAll 1", "0.1 Breakdown_FixAll 0");
            Assert.True(lights.GetLightStatus(VehicleLightsController.LightID.DippedBeam));
        }
    }

    internal static Dictionary<string, string> ExerciseWith(string machine)
    {
        // Only VEHICLE_TYPE is changed; every other exercise setting stays as LoadExercise
        // returned it.
        var exercise = Host.Boot.LoadExercise();
        exercise["VEHICLE_TYPE"] = machine;
        return exercise;
    }

    /// <summary>
    /// Searches all children, inactive ones included, for the first constraint with exactly this
    /// name. First throws if there is none. The result is the primary controller's current angle.
    /// </summary>
    internal static float Joint(string name) => ((Component)Machine()).GetComponentsInChildren<AGXUnity.Constraint>(true)
        .First(c => c.name == name).GetCurrentAngle(AGXUnity.Constraint.ControllerType.Primary);

    [Fact]
    public void TheExcavatorDrivesOnItsTracksAndRaisesItsBoom()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Excavator)))
        {
            cockpit.Drive(2.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0",
                "0.5 Machinery_LeftTrack 1", "0.5 Machinery_RightTrack 1");
            // Tracks on both sides at 1 are expected to move the excavator faster than 0.5 km/h.
            Assert.IsType<VehicleDynamics.AGX.ExcavatorController>(Machine().GetInteriorComponent<VehicleDynamics.IExcavatorAGX>());
            Assert.True(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() > 0.5f);
            cockpit.Drive(1f, "0 Machinery_LeftTrack 0", "0 Machinery_RightTrack 0", "0 Machinery_Boom 1");
            Assert.True(Joint("BoomCylinder") > 0.5f);
            // The stick got no input, so its angle must be exactly 0.
            Assert.Equal(0f, Joint("StickCylinder"));
        }
    }

    [Fact]
    public void TheInstructorsWeightButtonsLoadAndEmptyTheDumper()
    {
        using (var cockpit = new Cockpit())
        {
            var load = Machine().GetInteriorComponent<ILoad>();
            cockpit.Drive(0.3f, "0 Cargo_Weight50 1", "0.1 Cargo_Weight50 0");
            // Weight50 sets the load to 0.5 of full.
            Assert.Equal(0.5f, load.LoadValueNormalized, 2);
            // The load reads 22.5 tonnes at half, so full is 45 000 kg: 22 500 / 1000 = 22.5,
            // checked to one decimal.
            Assert.Equal(22.5f, load.GetCurrentLoad() / 1000f, 1);
            cockpit.Drive(0.3f, "0 Cargo_Weight0 1", "0.1 Cargo_Weight0 0");
            // Weight0 must empty the load to exactly 0.
            Assert.Equal(0f, load.GetCurrentLoad());
        }
    }

    [Fact]
    public void TheWheelLoaderDrivesInForwardSteersOnItsArticulationAndRaisesItsBoom()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.WheelLoader)))
        {
            cockpit.Drive(2f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Gearbox_Drive 1",
                "0.6 Gearbox_Drive 0", "0.7 Vehicle_Throttle 1", "1 Vehicle_Wheel 0.5");
            Assert.IsType<VehicleDynamics.AGX.WheelLoaderXEController>(Machine().GetInteriorComponent<VehicleDynamics.IWheelLoaderAGX>());
            Assert.True(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() > 1f);
            // A wheel input of 0.5 must give a positive steer angle above 0.2.
            Assert.True(Joint("Steer") > 0.2f);
            cockpit.Drive(1f, "0 Vehicle_Throttle 0", "0 Machinery_Boom 1");
            Assert.True(Joint("BoomCylinder") > 0.5f);
        }
    }

    // The XE gearbox (ProgressiveGearBox) moves its ratio the slower, the nearer the next gear's: 60 to 35 at full pace,
    // 35 to 22 at about half of it
    [Fact]
    public void TheWheelLoadersGearboxShiftsItsRatioAtAPaceByTheGearsGap()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.WheelLoader)))
        {
            cockpit.Drive(3f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Gearbox_Drive 1",
                "0.6 Gearbox_Drive 0", "1 Gearbox_GearShiftUp 1", "1.1 Gearbox_GearShiftUp 0");
            var gearbox = Machine().GetInteriorComponent<VehicleDynamics.XEGearBox>();
            // One shift up, held for 0.1 s after 0.5 s in drive, lets the ratio settle at 35
            // within the 3 s window.
            Assert.Equal(35f, gearbox.currentGearRatio, 1);
            cockpit.Drive(0.3f, "0 Gearbox_GearShiftUp 1", "0.1 Gearbox_GearShiftUp 0");
            // at a quarter a frame (a plain XE gearbox: half), 15 frames on
            Assert.InRange(gearbox.currentGearRatio, 29.5f, 32f);
            cockpit.Drive(2f);
            // With no further input, 2 more seconds let the ratio settle at 22.
            Assert.Equal(22f, gearbox.currentGearRatio, 1);
        }
    }

    [Fact]
    public void TheDozerDrivesOnItsTracksAndLiftsItsBladeAndRipper()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Dozer)))
        {
            cockpit.Drive(2.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Gearbox_Drive 1",
                "0.6 Gearbox_Drive 0", "0.7 Machinery_HandAccelerator 1");
            Assert.IsType<VehicleDynamics.AGX.DozerBladeController>(Machine().GetInteriorComponent<VehicleDynamics.IDozerBlade>());
            Assert.True(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() > 0.5f);
            // Neutral is pulsed before both lifts are held from 0.2 s, so the dozer is out of gear
            // while they rise.
            cockpit.Drive(1.5f, "0 Gearbox_Neutral 1", "0.1 Gearbox_Neutral 0", "0.2 Machinery_BladeLift 1", "0.2 Machinery_RipperLift 1");
            Assert.True(Joint("BladeLiftCylinder") > 0.1f);
            Assert.True(Joint("RipperLiftCylinder") > 0.1f);
        }
    }

    [Fact]
    public void TheSkidSteerLoaderDrivesASideAtATimeAndTiltsItsBucket()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.SkidSteer)))
        {
            cockpit.Drive(2.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Vehicle_Throttle 1",
                "0.6 Machinery_LeftTrack 1", "0.6 Machinery_RightTrack 1");
            // The skid steer is fetched through the wheel loader interface and must be its own
            // controller type.
            Assert.IsType<VehicleDynamics.AGX.SkidSteerLoaderController>(Machine().GetInteriorComponent<VehicleDynamics.IWheelLoaderAGX>());
            float speed = Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour();
            Assert.True(speed > 1f);
            cockpit.Drive(1.5f, "0 Machinery_LeftTrack 0", "0 Machinery_RightTrack 0", "0 Machinery_Bucket 1");
            // Releasing both sides while tilting the bucket must leave it slower than before.
            Assert.True(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() < speed);
            Assert.True(Joint("BucketTilt") > 0.1f);
        }
    }

    [Fact]
    public void TheDumpersWorkCycleIsCountedWhenItDrivesIntoTheLoadZone()
    {
        // A counter of an earlier test's machine that never reached the Simulation step still listens to it (its
        // Shutdown keeps the handler), and its handler throws on an AGX machine (no VehicleBase): let those go first.
        var workflow = Host.Boot.Project.Resolve<TellaDor.Services.WorkFlow.WorkflowService>();
        // Up to ten attempts are made. A NullReferenceException from a stale handler is swallowed
        // and the status change retried, the first call that returns ends the loop, and after ten
        // throws the test goes on regardless.
        for (int i = 0; i < 10; i++)
        {
            try { workflow.ChangeFlowStatus(TellaDor.Services.WorkFlow.WorkflowStatus.Simulation); break; }
            catch (NullReferenceException) { }
        }
        using (var cockpit = new Cockpit())
        {
            var cycles = Machine().GetInteriorComponent<VehicleDynamics.ComponentBasedModel.IDumperCycle>();
            cockpit.Drive(2f, StartInDrive);
            // No cycle is counted while the machine only starts and selects drive.
            Assert.Empty(cycles.DumperLoadCycles);
            cockpit.Drive(4f, "0 Vehicle_Throttle 1");
            // Single throws unless exactly one cycle exists, and that cycle must be numbered 1.
            Assert.Equal(1, cycles.DumperLoadCycles.Single().CycleNum);
            // The current subcycle type is compared as an int against Loaded.
            Assert.Equal((int)VehicleDynamics.ComponentBasedModel.DumperLoadCycle.DumperSubcycleType.Loaded, cycles.CurrentDumperSubcycle.Type);
        }
    }

    [Fact]
    public void TheMachinesPhysicsIsOnOnceSpawnedAndOffWhenTheSceneEnds()
    {
        using (var log = new LogCapture())
        {
            using (var cockpit = new Cockpit())
                cockpit.Drive(0.5f);
            Assert.True(log.Has("Physics Enabled: True"));
            Host.Boot.Quit();
            // Only the last "Physics Enabled" line counts, so the False logged at quit must come
            // after the earlier True.
            Assert.Equal("Physics Enabled: False", log.Lines.Last(l => l.StartsWith("Physics Enabled")));
            // A scene-services shutdown failure would fail the test even with physics off.
            Assert.False(log.Has("FinalizeInScene of the scene services failed"));
        }
    }
}
