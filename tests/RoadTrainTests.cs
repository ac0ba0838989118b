using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static VppTests;

// The towing machines of the vehicle database: the road train's full trailer on its dolly, and the articulated bus's
// rear section behind its bellows.
public class RoadTrainTests
{
    [Fact]
    public void TheRoadTrainsDollyFollowsItsTrailerAndItsReplayPlaysTheDolly()
    {
        Start("Exercise_RoadTrain.xml");
        var trailer = Vehicles().Trailers[0].VehicleBase.transform;
        var dolly = trailer.GetComponent<DollyDescriptor>().Dollies[0];
        // Taken before the session ends, so the replayed trailer can be found by the same id.
        int id = trailer.GetComponent<RegistrableIdentity>().InstanceID;
        using (var log = new LogCapture())
        {
            try
            {
                HudTests.Drive(10f, CraneTests.Lines("RoadTrain.txt"));
            }
            finally
            {
                // Held inputs are released even when the drive throws, so they cannot leak into
                // the next test.
                Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Brake", "Vehicle_Wheel");
            }
            // The coupled trailer follows the truck, its dolly under its front
            Assert.True(dolly.position.z > 20f, dolly.position.ToString());
            // The dolly must stay within 1 cm of the trailer's local point (0, 0.5, 3.5).
            Assert.True(Vector3.Distance(trailer.TransformPoint(0f, 0.5f, 3.5f), dolly.position) < 0.01f);
            Vector3 recorded = dolly.position;
            // Quitting writes the recording, which the log line below confirms.
            Host.Boot.Quit();
            Assert.True(log.Has("Vehicles/RoadTrain/Trailer/Physics(Clone): DOLLY_TRANSFORMS wrote"));
            try
            {
                Host.Replay.Play(Path.Combine(Application.dataPath, "Replay.xml"));
                EngineLoop.Run(1f, Host.Program.FrameStep);
                var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
                // Runs past the end of the recording, so the dolly's last recorded frame is
                // applied.
                EngineLoop.Run(replay.LastReplayTime, Host.Program.FrameStep);
                var physics = replay.GetReplayObjectById(id);
                Assert.NotNull(physics.GetComponent<ReplayDolliesPlayer>());
                // a frame of the dolly gone left with the left turn
                Assert.Contains(log.Lines, l => l.StartsWith("SceneReplayService Frame") && l.Contains("Trailer/Physics(Clone): DOLLY_TRANSFORMS [(-"));
                // a recorded frame of the last 1.5 m
                var played = physics.GetComponent<DollyDescriptor>().Dollies[0];
                Assert.True(Vector3.Distance(recorded, played.position) < 1.5f, played.position.ToString());
            }
            finally { Host.Replay.Stop(); }
        }
    }

    [Fact]
    public void TheRoadTrainTurnsWithTheWheelAndItsTrailerFollows()
    {
        Start("Exercise_RoadTrain.xml");
        try
        {
            var truck = Vehicles().MainVehicle.VehicleBase.transform;
            var trailer = Vehicles().Trailers[0].VehicleBase.transform;
            HudTests.Drive(5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Gearbox_Drive 1", "1.1 Gearbox_Drive 0",
                "1.2 Vehicle_Throttle 0.5", "3 Vehicle_Wheel 0.4");
            // Steered right, the truck turns right, and the trailer on its dolly turns after it, less
            float truckHeading = Mathf.DeltaAngle(0f, truck.eulerAngles.y), trailerHeading = Mathf.DeltaAngle(0f, trailer.eulerAngles.y);
            Assert.InRange(truckHeading, 20f, 90f);
            // For example, with the truck at 30° the trailer must read between 1° and 25°. It has
            // turned, but by less than the truck.
            Assert.InRange(trailerHeading, 1f, truckHeading - 5f);
            var dolly = trailer.GetComponent<DollyDescriptor>().Dollies[0];
            Assert.InRange(Mathf.DeltaAngle(0f, dolly.eulerAngles.y), 1f, truckHeading - 5f);
        }
        finally
        {
            // Vehicle_Key2 and Gearbox_Drive were already set back to 0 within the drive.
            Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Wheel");
        }
    }

    [Fact]
    public void TheArticulatedBussRearSectionFollowsWithItsBellowsOnTheNetwork()
    {
        using (var log = new LogCapture())
        {
            Start("Exercise_Articulated_Urban_Bus.xml");
            Assert.False(log.Has("Exception")); // its input modules run once initialized
        }
        try
        {
            var rear = Vehicles().Trailers[0].VehicleBase;
            var back = rear.GetComponentInChildren<BackBellowsDescriptor>();
            HudTests.Drive(10f, CraneTests.Lines("RoadTrain.txt"));
            // The articulation pulls the rear section; the bellows' ring and turntable follow the front section's
            Assert.True(rear.speed > 5f);
            Assert.True(back.bellowsTracking.transform.position.z > 15f);
            // The bellows' ring must sit on its target within 1 cm.
            Assert.True(Vector3.Distance(back.bellowsTracking.transform.position, back.bellowsTracking.target.position) < 0.01f);
            Assert.True(Vector3.Distance(back.platformTracking.transform.position, back.platformTracking.target.position) < 0.01f);
            // The bellows' bones go on the network as the joint's children
            var children = back.GetComponents<NetworkTransformChild>();
            // Compared as an array, so the order of the components matters too.
            Assert.Equal(new[] { "MiddleRing", "Ring", "Turntable" }, children.Select(c => c.target.name).ToArray());
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Brake", "Vehicle_Wheel");
        }
    }
}
