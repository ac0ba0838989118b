/*
 * Boots the dumper, truck and wheel loader exercises and checks the cameras and sounds attached to
 * their machines. The checks cover gear grinding without the clutch, the rear environment camera
 * in reverse, the driver view following the chassis and pitching towards a raised bucket, and the
 * truck's rear camera screen. Each test waits up to 600 frames for its service to report ready and
 * then drives through HudTests.Drive. Its finally block hands the actions that may still be held
 * to Release, which zeroes each one on player 0 and steps one frame so the release takes effect.
 */
using System.IO;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// The parts of the cameras and sounds that the host joins to its machines.
public class MachineCamerasAndSoundsTests
{
    static IVehicleService Vehicles() => Host.Boot.Context.Container.Resolve<IVehicleService>();

    static void Release(params string[] actions)
    {
        foreach (var action in actions)
            Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
        // The single frame lets the components read the zeroed values before the next test boots.
        EngineLoop.Frame(Host.Program.FrameStep);
    }

    [Fact]
    public void TheTrucksGearsGrindOnAManualShiftWithoutTheClutch()
    {
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_Truck_Scania_R440.xml")));
        // The 600 frame cap stops the wait even when the service never reports ready; the test
        // then goes on and fails at its assertions instead of hanging.
        for (int i = 0; i < 600 && !Vehicles().IsServiceReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
        // The capture starts after boot, so only messages from driving are checked.
        using (var log = new LogCapture())
        {
            try
            {
                var gearbox = Vehicles().MainVehicle.GetInteriorComponent<IGearbox>();
                // The auto/manual button puts the gearbox in manual; a shift up without the clutch grinds the gears
                HudTests.Drive(1.5f, "0.2 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.8 Vehicle_Key2 0",
                    "1 Gearbox_AutoManual 1", "1.1 Gearbox_AutoManual 0", "1.3 Gearbox_GearShiftUp 1", "1.4 Gearbox_GearShiftUp 0");
                // The auto/manual pulse at 1 to 1.1 s is expected to leave the gearbox in manual,
                // and the shift up at 1.3 s to put it in first.
                Assert.True(gearbox.IsManual());
                Assert.Equal(1, gearbox.Gear());
                Assert.True(log.Has("Sound Gear_Grinds starts on the machine"));

                // With the clutch down the gear goes in quietly, and sounds as the clutch comes up
                log.Lines.Clear();
                // The clutch goes down at 0, the shift up is pulsed from 0.1 to 0.2, and the
                // clutch comes up at 0.5. The gear must reach 2 with a Gear sound and no grind.
                HudTests.Drive(1f, "0 Vehicle_Clutch 1", "0.1 Gearbox_GearShiftUp 1", "0.2 Gearbox_GearShiftUp 0", "0.5 Vehicle_Clutch 0");
                Assert.Equal(2, gearbox.Gear());
                Assert.False(log.Has("Sound Gear_Grinds starts"));
                Assert.True(log.Has("Sound Gear starts on the machine"));
            }
            finally
            {
                // Zeroes the key and clutch actions whatever state the assertions left them in.
                Release("Vehicle_Key1", "Vehicle_Clutch");
            }
        }
    }

    [Fact]
    public void TheDumpersRearCameraShowsInReverse()
    {
        Host.Boot.Start();
        var cameras = Host.Boot.Context.Container.Resolve<IAWSCameraService>();
        for (int i = 0; i < 600 && !cameras.IsServiceReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
        using (var log = new LogCapture())
        {
            try
            {
                // The logic camera's second environment camera looks back from the driver's seat
                HudTests.Drive(0.5f, "0.1 Gearbox_Neutral 1", "0.2 Gearbox_Neutral 0");
                var rear = cameras.MainLogicCamera.EnvironmentCameras[1];
                Assert.False(rear.gameObject.activeSelf);
                Assert.True(cameras.MainLogicCamera.EnvironmentCameras[0].gameObject.activeSelf);
                HudTests.Drive(0.5f, "0.1 Gearbox_Reverse 1", "0.2 Gearbox_Reverse 0");
                Assert.True(rear.gameObject.activeSelf);
                // DeltaAngle returns the shortest signed difference in the range -180 to 180. Its
                // absolute value rounded to 0 decimals must be 180, so the rear camera faces the
                // main camera's yaw reversed.
                Assert.Equal(180f, Mathf.Abs(Mathf.DeltaAngle(cameras.MainCamera.transform.eulerAngles.y, rear.transform.eulerAngles.y)), 0);
                Assert.True(log.Has("Camera Camera_1 of Layer_Environment on: facing"));
                // Out of reverse the rear camera goes off again
                HudTests.Drive(0.5f, "0.1 Gearbox_Neutral 1", "0.2 Gearbox_Neutral 0");
                Assert.False(rear.gameObject.activeSelf);
            }
            finally
            {
                // Both gearbox actions are zeroed even if a check fails mid-way.
                Release("Gearbox_Reverse", "Gearbox_Neutral");
            }
        }
    }

    [Fact]
    public void TheWheelLoadersDriverViewRidesWithItAndLooksUpAtTheRaisedBucket()
    {
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_982XE.xml")));
        var cameras = Host.Boot.Context.Container.Resolve<IAWSCameraService>();
        for (int i = 0; i < 600 && !cameras.IsServiceReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
        try
        {
            var view = cameras.MainCamera.transform;
            // Taken after boot and before any driving, so it is the spawn position of the view.
            var start = view.position;
            // The seat rides on the chassis: the view goes where the machine drives
            HudTests.Drive(3f, "0.1 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.6 Vehicle_Key2 0", "0.8 Gearbox_Drive 1", "0.9 Gearbox_Drive 0",
                "1 Vehicle_Throttle 1", "2.5 Vehicle_Throttle 0", "2.5 Vehicle_Brake 1");
            // After 1.5 s of throttle followed by the brake, the view's z must have grown by more
            // than 1.
            Assert.True(view.position.z > start.z + 1f);
            // Pitch goes through DeltaAngle so that wrapped values count as near zero: an
            // eulerAngles.x of 359.9 gives 0.1, which rounds to 0 at one decimal.
            Assert.Equal(0f, Mathf.DeltaAngle(view.eulerAngles.x, 0f), 1);

            // The boom raised past 40 degrees: the view turns up towards the bucket; lowered, it comes back
            HudTests.Drive(4f, "0 Machinery_Boom 1", "2 Machinery_Boom 0");
            // DeltaAngle from x to 0 is positive when x has wrapped below 360. For example, an x
            // of 330 gives 30, which passes the 20 degree check.
            Assert.True(Mathf.DeltaAngle(view.eulerAngles.x, 0f) > 20f);
            // The boom goes down for 2 s and the remaining 4 s let the view settle back to level.
            HudTests.Drive(6f, "0 Machinery_Boom -1", "2 Machinery_Boom 0");
            Assert.Equal(0f, Mathf.DeltaAngle(view.eulerAngles.x, 0f), 1);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Brake");
        }
    }

    [Fact]
    public void TheTrucksRearCameraShowsOnItsScreenWhileItsButtonIsHeld()
    {
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_Truck_Scania_R440.xml")));
        var orchestrator = Host.Boot.Context.Container.Resolve<IOrchestrator>();
        for (int i = 0; i < 600 && !orchestrator.OrchestratorReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
        try
        {
            var truck = Vehicles().MainVehicle;
            var camera = truck.GetComponentInVehicle<AuxCamerasDescriptor>().AuxCameras[0].AuxCamera;
            var frame = Object.FindObjectOfType<TellaDor.HUD.HDES_AuxCameraInfo>().AuxCameraFramesImages[0].ForkFrame.gameObject;
            HudTests.Drive(0.5f);
            // Using the || form, the check fails if either the camera or its screen frame is on.
            Assert.False(camera.enabled || frame.activeSelf);
            // The button is pressed at 0 and left held throughout this Drive call; the next call
            // releases it.
            HudTests.Drive(0.5f, "0 Camera_RearCamera 1");
            Assert.True(camera.enabled && frame.activeSelf);
            HudTests.Drive(0.5f, "0 Camera_RearCamera 0");
            Assert.False(camera.enabled || frame.activeSelf);

            // In reverse the rear camera is told on the data bus
            var rear = truck.Dynamics.GetInteriorComponent<IRearCamera>();
            // With the key on and the brake held, the reverse pulse is expected to set
            // IsRearCamera.
            HudTests.Drive(1f, "0 Vehicle_Key1 1", "0.2 Vehicle_Brake 1", "0.5 Gearbox_Reverse 1", "0.6 Gearbox_Reverse 0");
            Assert.True(rear.IsRearCamera);
        }
        finally
        {
            // Lists every action this test may leave held, including the camera button if a check
            // fails while it is down.
            Release("Camera_RearCamera", "Vehicle_Key1", "Vehicle_Brake", "Gearbox_Reverse");
        }
    }
}
