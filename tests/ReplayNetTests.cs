using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// One session of the dumper recorded in the simulation mode, with what its scene holds, and played back in the Replay
// mode: the recorders and players of the graphics' variants, crossing entities, particles, the user vehicle's parts, the
// forklift, the sync behaviours, the replay's infraction service; the excavator's bus writers.
public class ReplayNetTests
{
    static string ReplayMode => Path.Combine(Application.dataPath, "Replay.xml");

    /// <summary>
    /// Everything measured while recording and while playing back. It is filled once and read by
    /// the facts below.
    /// </summary>
    sealed class Session
    {
        public readonly List<string> RecordLog = new List<string>(), ReplayLog = new List<string>();
        public List<string> RecordedVariants, ReplayedVariants;
        public bool PedestrianStoppedEarly, PedestrianStoppedAtEnd;
        public Vector3 PedestrianRecorded, PedestrianReplayed;
        public bool BeaconEarly, BeaconAtEnd;
        public int SkinAtEnd;
        public bool DustEarly, DustAtEnd, DipLightEarly, DipLightAtEnd;
        public Vector2 SignOffsetRecorded, SignOffsetReplayed;
        public List<string> InfractionsRecorded, InfractionsReplayed;
        public int SecurityRecorded, SecurityReplayed;
        public IInfractionService ReplayInfractions;
        public string FrontWheelSynced;
        public int OptionalCargoPieces;
        public List<Vector3> CarsEarly, CarsRecorded, CarsReplayed;
    }

    static Session session;

    /// <summary>
    /// The first fact that reads this runs the whole session. If that run throws, the field stays
    /// null and the next fact runs it again.
    /// </summary>
    static Session Recorded => session ?? (session = RecordAndPlay());

    /// <summary>
    /// Frames are stepped until the given game time has passed. The input, if given, is applied
    /// before each frame.
    /// </summary>
    static void Run(float seconds, Host.InputFile input = null)
    {
        for (float end = Time.time + seconds; Time.time < end; )
        {
            input?.Apply();
            EngineLoop.Frame(Host.Program.FrameStep);
        }
    }

    // The plates' and wheels' variants that the traffic cars show (on the lanes or parked), sorted
    static List<string> TrafficVariants() => Object.FindObjectsOfType<VehicleTextureDescriptor>(true)
        .Where(d => d.name.StartsWith("Traffic") && d.name.EndsWith("(Clone)"))
        .Select(d => d.GetType().Name + " " + d.TransformPivots[0].ObjectPositionY).OrderBy(v => v).ToList();

    /// <summary>
    /// GameObject.Find returns active objects only.
    /// </summary>
    static GameObject Scene(string name) => GameObject.Find(name);

    // The traffic cars' bodies (their physics pieces) that are on the road, by lane and place along it
    static List<Transform> TrafficBodies() => Object.FindObjectsOfType<AGXUnity.RigidBody>().Where(b => b.name.StartsWith("Traffic/"))
        .Select(b => b.transform).OrderBy(t => t.position.z).ThenBy(t => t.position.x).ToList();

    // A data file's input lines, from now on
    static Host.InputFile Input(string file)
    {
        // The file's times are relative to this call. With Time.time at 10, "2.5 Vehicle_Throttle
        // 1" plays at 12.5.
        float start = Time.time;
        // Only the first three tokens (time, action, value) are kept; a line with fewer than three
        // throws.
        return new Host.InputFile(File.ReadAllLines(Path.Combine(Application.dataPath, file))
            .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
            .Select(l => l.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries))
            .Select(p => (float.Parse(p[0], CultureInfo.InvariantCulture) + start).ToString(CultureInfo.InvariantCulture) + " " + p[1] + " " + p[2]));
    }

    // The dumper breaks its rules (data/Infractions.txt) for 6 s; at 2.5 s the pedestrian is stopped, the dumper's
    // beacon goes off, its second skin goes on, the parked truck's dust starts and its dipped light goes off. The trainee quits; then the replay
    // plays the recording to its end.
    static Session RecordAndPlay()
    {
        var s = new Session();
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            // One input is shared by both runs, so the file plays on across the changes made at
            // 2.5 s.
            var input = Input("Infractions.txt");
            Run(2.5f, input);
            // The same transforms are read again at 6 s, so index i is the same car in both lists.
            var cars = TrafficBodies();
            s.CarsEarly = cars.Select(t => t.position).ToList();
            Scene("Pedestrian").GetComponent<CrossingEntityMovement>().StopAnimation();
            // The dumper is the mesh with more than one skin. First throws if there is none.
            var dumper = Object.FindObjectsOfType<VehicleMeshDescriptor>().First(d => d.skins.Count > 1);
            dumper.transform.Find("Beacon").gameObject.SetActive(false);
            dumper.SetSkinById((VehicleMeshDescriptor.Skin.Id)1);
            var dust = Scene("ParkedTruck").transform.Find("Dust").GetComponent<ParticleSystem>();
            dust.Play();
            Scene("ParkedTruck").transform.Find("DipLight").gameObject.SetActive(false);
            Run(3.5f, input);
            s.RecordedVariants = TrafficVariants();
            s.CarsRecorded = cars.Select(t => t.position).ToList();
            s.PedestrianRecorded = Scene("Pedestrian").transform.position;
            s.SignOffsetRecorded = Scene("RoadSign_TM").GetComponent<Renderer>().sharedMaterials[0].mainTextureOffset;
            var infractions = Host.Boot.Context.Container.Resolve<IInfractionService>();
            // The word after "Infraction " is the infraction's id; the points lines are left out.
            s.InfractionsRecorded = log.Lines.Where(l => l.StartsWith("Infraction ") && !l.StartsWith("Infraction points")).Select(l => l.Split(' ')[1]).ToList();
            s.SecurityRecorded = infractions.SecurityCurrentPoints;
            s.FrontWheelSynced = string.Join(", ", Scene("ParkedTruck").GetComponents<NetworkTransformChild>().Select(c => c.target.name));
            s.OptionalCargoPieces = Scene("ParkedTruck").GetComponent<OptionalCargoSync>()._descriptors.Count;
            // Quitting ends the recording before the replay starts.
            Host.Boot.Quit();
            s.RecordLog.AddRange(log.Lines);
        }
        using (var log = new LogCapture())
        {
            try
            {
                Host.Replay.Play(ReplayMode);
                Run(1f);
                var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
                var pedestrian = replay.GetReplayObjectById(Host.ReplayNet.PedestrianId);
                // Found again, because the replay has its own copy of the dumper.
                var dumper = Object.FindObjectsOfType<VehicleMeshDescriptor>().First(d => d.skins.Count > 1);
                var dust = replay.GetReplayObjectById(Host.ReplayNet.TruckId).transform.Find("Dust").GetComponent<ParticleSystem>();
                s.PedestrianStoppedEarly = pedestrian.GetComponent<CrossingEntityMovement>().Stop;
                s.BeaconEarly = dumper.transform.Find("Beacon").gameObject.activeSelf;
                s.DustEarly = dust.isPlaying;
                var dipLight = replay.GetReplayObjectById(Host.ReplayNet.TruckId).transform.Find("DipLight").gameObject;
                s.DipLightEarly = dipLight.activeSelf;
                // Run from 1 s in for the whole replay time, so the replay has reached its end.
                Run(replay.LastReplayTime);
                s.PedestrianStoppedAtEnd = pedestrian.GetComponent<CrossingEntityMovement>().Stop;
                s.PedestrianReplayed = pedestrian.transform.position;
                s.BeaconAtEnd = dumper.transform.Find("Beacon").gameObject.activeSelf;
                s.SkinAtEnd = (int)dumper.CurrentSkin.id;
                s.DustAtEnd = dust.isPlaying;
                s.DipLightAtEnd = dipLight.activeSelf;
                s.ReplayedVariants = TrafficVariants();
                s.CarsReplayed = TrafficBodies().Select(t => t.position).ToList();
                s.SignOffsetReplayed = replay.GetReplayObjectById(Host.ReplayNet.SignId).GetComponent<Renderer>().sharedMaterials[0].mainTextureOffset;
                s.ReplayInfractions = Host.Boot.Context.Container.Resolve<IInfractionService>();
                // The cast throws unless the Replay mode bound the replay's service.
                s.InfractionsReplayed = ((ReplayInfractionService)s.ReplayInfractions).GetInfractionList().Select(i => i.Id.ToString()).ToList();
                s.SecurityReplayed = s.ReplayInfractions.SecurityCurrentPoints;
            }
            finally { Host.Replay.Stop(); }
            // Copied after Stop, so it also holds what stopping logs.
            s.ReplayLog.AddRange(log.Lines);
        }
        return s;
    }

    // The traffic cars' creators choose their plates and wheels at random; the replay, which creates the cars again
    // from their prefabs, shows the recorded ones. The training manager's sign shows the tile of its atlas in the replay.
    [Fact]
    public void TheTrafficCarsPlatesAndWheelsChosenInTheSessionShowAgainInTheReplay()
    {
        var s = Recorded;
        Assert.Contains(s.RecordLog, l => l.Contains("Traffic/Golf/Model3D(Clone): MULTIPLE_PLATE wrote 1 frames"));
        // At least one car shows a variant other than the first, so the check below is more than
        // all defaults.
        Assert.Contains(s.RecordedVariants, v => !v.EndsWith(" 0"));
        Assert.Equal(s.RecordedVariants, s.ReplayedVariants);
        // The sign shows another tile in the replay than in the session.
        Assert.Equal(Vector2.zero, s.SignOffsetRecorded);
        Assert.Equal(new Vector2(0.5f, 0f), s.SignOffsetReplayed);
    }

    // The exercise's five cars drive along the two lanes (along x, at z 0 and 4) at the lanes' speeds, 50 and 30 km/h,
    // to their ends (x 80), each car's body with it; the replay puts the bodies where they were.
    [Fact]
    public void TheTrafficCarsDriveAlongTheirLanesAtTheLanesSpeedsAndTheReplayFollowsThem()
    {
        var s = Recorded;
        Assert.Equal(5, s.CarsEarly.Count);
        for (int i = 0; i < s.CarsEarly.Count; i++)
        {
            Vector3 early = s.CarsEarly[i], late = s.CarsRecorded[i];
            // The 3.5 s between the two readings at 50 or 30 km/h gives 48.6 m or 29.2 m, capped
            // at the lanes' end, 80. A car at x 10 on z 0 should be near 58.6.
            float expected = Mathf.Min(early.x + (early.z == 0f ? 50f : 30f) / 3.6f * 3.5f, 80f);
            // A car never changes lane, so z is compared exactly.
            Assert.True(Mathf.Abs(late.x - expected) < 0.5f && late.z == early.z, early + " " + late);
        }
        // At least one car is still mid-lane, so not every expected x is just the 80 cap.
        Assert.Contains(s.CarsRecorded, car => car.x > 40f && car.x < 80f);
        // Matched by distance, not by index, because the replay creates the cars again in its own
        // order.
        Assert.All(s.CarsRecorded, car => Assert.Contains(s.CarsReplayed, replayed => Vector3.Distance(car, replayed) < 0.5f));
    }

    // The pedestrian walks until stopped; the replay stops it at the recorded frame, where it stood.
    [Fact]
    public void APedestrianStoppedInTheSessionStopsAgainInTheReplay()
    {
        var s = Recorded;
        Assert.False(s.PedestrianStoppedEarly);
        Assert.True(s.PedestrianStoppedAtEnd);
        Assert.True(Vector3.Distance(s.PedestrianRecorded, s.PedestrianReplayed) < 0.01f, s.PedestrianRecorded + " " + s.PedestrianReplayed);
    }

    // The user vehicle's parts: its optional beacon goes off and its second skin goes on at the recorded frames.
    [Fact]
    public void TheDumpersOptionalPartsAndSkinAreRecordedAndPlayedBack()
    {
        var s = Recorded;
        Assert.True(s.BeaconEarly);
        Assert.False(s.BeaconAtEnd);
        Assert.Equal(1, s.SkinAtEnd);
        // The dumper's physics clone lists these recorders in the replay.
        Assert.Contains(s.ReplayLog, l => l.Contains("Vehicles/CAT_775G/Physics(Clone):") && l.Contains("USERVEHICLE_OPTIONALGO, USERVEHICLE_WHEELS, USERVEHICLE_WIPERS, VEHICLE_SKIN"));
    }

    [Fact]
    public void TheParkedTrucksDustAndPiecesArePlayedBackAsTheyChanged()
    {
        var s = Recorded;
        Assert.False(s.DustEarly);
        Assert.True(s.DustAtEnd);
        // its pieces' active states (ReplayMultipleActiveStatusPlayer)
        Assert.True(s.DipLightEarly);
        Assert.False(s.DipLightAtEnd);
    }

    // The replay's infraction service (bound in the Replay mode) plays back the infractions and points of the session.
    [Fact]
    public void TheSessionsInfractionsArePlayedBackByTheReplaysInfractionService()
    {
        var s = Recorded;
        Assert.IsType<ReplayInfractionService>(s.ReplayInfractions);
        // Compared in order: the replay must give the same sequence.
        Assert.Equal(new[] { "AccelerateInNeutralGear", "DrivingWithHandbrake" }, s.InfractionsRecorded);
        Assert.Equal(s.InfractionsRecorded, s.InfractionsReplayed);
        Assert.Equal(s.SecurityRecorded, s.SecurityReplayed);
        Assert.Contains(s.ReplayLog, l => l.StartsWith("Infraction DrivingWithHandbrake (1, Security)"));
    }

    // The scene's networked objects and the machines carry the sync behaviours of their parts, which start on the
    // network once the server spawns them; the forklift's transform sync leaves the poses of its parts to be sent.
    [Fact]
    public void TheSyncBehavioursStartOnTheNetworkWithThePartsTheySync()
    {
        var s = Recorded;
        // Each prefix is "[Behaviour] object", which the log line starts with.
        foreach (string sync in new[] { "MultiplePlatesSync] ParkedTruck", "MultipleWheelsPivotSync] ParkedTruck", "TrafficVehicleWheelSync] ParkedTruck",
            "SMKTrafficVehicleGraphicsSync] ParkedTruck", "OptionalCargoSync] ParkedTruck", "CyclistAnimationSync] Cyclist", "CrossingEntitySync] Pedestrian",
            "LoadedAssetNetBehaviour] BucketProp", "VehicleLightsSync] Vehicles/CAT_775G/Lights", "VehicleGlassSync] Vehicles/CAT_775G", "VehicleSkinSync] Vehicles/CAT_775G",
            "VehicleOptionalSync] Vehicles/CAT_775G", "ParticlesSync] Vehicles/CAT_775G" })
            Assert.Contains(s.RecordLog, l => l.StartsWith("[" + sync) && l.Contains("starts on the network"));
        // What they carry by command and RPC: the parked truck's first plate shows its third design
        Assert.Contains(s.RecordLog, l => l.StartsWith("[UNet] MultiplePlatesSync") && l.Contains("command CmdBroadcast(0, 2)"));
        // The cargo's first piece is set to height 2 by RPC.
        Assert.Contains(s.RecordLog, l => l.StartsWith("[UNet] OptionalCargoSync") && l.Contains("RPC RpcSetPieceHeight(0, 2)"));
        // The parked truck's only child transform sync is its front wheel.
        Assert.Equal("FrontWheel", s.FrontWheelSynced);
        Assert.Equal(4, s.OptionalCargoPieces);
    }

    // The dozer's blade throws dust while the dozer drives (data/Dozer.txt: from 2.5 s to 5.3 s); the replay emits it
    // at the recorded frames and stops it after.
    [Fact]
    public void TheDozersBladeDustIsRecordedWhileItDrivesAndPlayedBack()
    {
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_D6XE.xml")));
        var input = Input("Dozer.txt");
        // At 4 s the dozer is inside its 2.5 to 5.3 s drive, so the blade throws dust.
        Run(4f, input);
        var blade = Object.FindObjectOfType<BladeParticlesFXComponent>().GetComponentInChildren<ParticleSystem>();
        Assert.True(blade.emission.enabled);
        // At 7 s the drive is over and the emission has stopped.
        Run(3f, input);
        Assert.False(blade.emission.enabled);
        Host.Boot.Quit();
        try
        {
            Host.Replay.Play(ReplayMode);
            var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
            Run(1f);
            var dust = Object.FindObjectOfType<BladeParticlesFXComponent>().GetComponentInChildren<ParticleSystem>();
            // One second into the replay it is still before 2.5 s: no dust.
            Assert.False(dust.emission.enabled);
            // At 3.5 s the replay is inside the drive.
            Run(2.5f);
            Assert.True(dust.emission.enabled);
            // Only the replay time still left is run, up to its end.
            Run(replay.LastReplayTime - replay.CurrentReplayTime);
            Assert.False(dust.emission.enabled);
        }
        finally { Host.Replay.Stop(); }
    }

    // The dumper's dump parts (its DumperDescriptor's and its bucket's own transforms on the dump body) as data/Drive.txt
    // raises the body (from 6.8 s), and the wheel loader's boom and bucket as data/WheelLoader.txt raises the boom (6.3 s
    // to 7.8 s) and tips the bucket (to 9.3 s): their player has the frames of the drive, and plays them back to where
    // they were at the recording's end.
    [Theory]
    [InlineData("Exercise.xml", "Drive.txt", 8.6f, typeof(ReplayDumperPlayer))]
    [InlineData("Exercise_CAT_982XE.xml", "WheelLoader.txt", 9.5f, typeof(ReplayWheelLoaderPlayer))]
    public void TheDumpersDumpPartsAndTheWheelLoadersBoomAndBucketArePlayedBackAsDriven(string exercise, string drive, float seconds, System.Type player)
    {
        // The wheel loader's parts if it has them, otherwise the dumper's. The order is fixed, so
        // recorded and replayed entries pair by index.
        static Transform[] Parts()
        {
            if (Object.FindObjectOfType<WheelLoaderDescriptor>() is WheelLoaderDescriptor loader)
                return new[] { loader.boomAxis, loader.boomCylinder.piston, loader.bucketAxis, loader.bucketCylinder.piston };
            var dumper = Object.FindObjectOfType<DumperDescriptor>();
            return new[] { dumper.dumpAxis, dumper.telescopicCylinder.axis, dumper.telescopicCylinder.link, dumper.telescopicCylinder.pistons[0].t,
                Object.FindObjectOfType<DumperVPPDescriptor>().BucketTransform };
        }
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, exercise)));
        Run(seconds, Input(drive));
        // Position and rotation are structs, so these copies outlast the objects that Quit
        // destroys.
        var recorded = Parts().Select(part => (part.position, part.rotation)).ToList();
        Host.Boot.Quit();
        // The parts' pitch (deg): tipped at the end, level in the replay's first second
        static float Pitch(Quaternion rotation) => Mathf.Abs(Mathf.DeltaAngle(0f, rotation.eulerAngles.x));
        // Every part must be tipped by the end of the drive, otherwise the replay checks prove
        // nothing.
        Assert.All(recorded, part => Assert.True(Pitch(part.rotation) > 8f, part.rotation.eulerAngles.ToString()));
        try
        {
            Host.Replay.Play(ReplayMode);
            Run(1f);
            // The player holds more than 20 frames of the drive.
            Assert.True(((IReplayPlayer)Object.FindObjectOfType(player)).RecordedFrames > 20);
            Assert.All(Parts(), part => Assert.True(Pitch(part.rotation) < 1f, part.eulerAngles.ToString()));
            Run(Host.Boot.Context.Container.Resolve<ISceneReplayService>().LastReplayTime);
            var replayed = Parts();
            for (int i = 0; i < recorded.Count; i++)
                Assert.True(Vector3.Distance(recorded[i].position, replayed[i].position) < 0.1f && Quaternion.Angle(recorded[i].rotation, replayed[i].rotation) < 1.5f,
                    recorded[i] + " " + replayed[i].position + replayed[i].eulerAngles);
        }
        finally { Host.Replay.Stop(); }
    }

    // The backhoe loader's excavator, worked from the back seat (data/Backhoe.txt: swing and boom down from
    // 7 s), is published by its bus writers, and read back through the telemetry.
    [Fact]
    public void TheBackhoesExcavatorIsWrittenOnTheLiveBus()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_JCB_3CX.xml")));
            Run(8.5f, Input("Backhoe.txt"));
            // Both excavator writers are registered on the live bus.
            Assert.Contains(log.Lines, l => l.StartsWith("LiveDataBusService") && l.Contains("ExcavatorBackhoeWriter, ExcavatorWriter"));
            var telemetry = Host.Boot.Context.Container.Resolve<TellaDor.Services.Telemetry.ITelemetryService>();
            Assert.True(telemetry.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.BLSwingPosition, out float swing) && swing > 0f);
            Assert.True(telemetry.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.BLBoomPosition, out float boom) && boom < 0.5f);
            // The inputs are not blocked while the machine is worked from the back seat.
            Assert.True(telemetry.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.InputsBlocked, out float blocked) && blocked == 0f);
        }
    }

    // The forklift's front: the recorder writes its parts' poses in the frames they moved, the player puts them back.
    [Fact]
    public void TheForkliftsFrontIsRecordedAndPlayedBack()
    {
        // The left fork nail is at 0 for frames 0 to 4 and at 1.5 from frame 5.
        var playback = ReplayTests.RecordAndLoad(() => Object.Instantiate(Resources.Load<GameObject>("Vehicles/" + Host.Vehicles.Forklift + "/Physics")),
            (go, frame) => go.transform.Find("FakeVehicle/ExtColumn/MidColumn/IntColumn/LeftForkNail").localPosition = new Vector3(0f, frame < 5 ? 0f : 1.5f, 0f));
        Assert.Contains(RecorderID.AGXFORKLIFT, playback.Recorders);
        var nail = playback.GameObject.transform.Find("FakeVehicle/ExtColumn/MidColumn/IntColumn/LeftForkNail");
        // Frame 2 is before the move, frame 9 after it.
        playback.Play(2);
        Assert.Equal(0f, nail.position.y, 3);
        playback.Play(9);
        Assert.Equal(1.5f, nail.position.y, 3);
        // The world as it was: the two forklifts go
        foreach (var forklift in Object.FindObjectsOfType<VehicleDynamics.Descriptors.Algoryx.AGXFrontForkPartsDescriptor>())
            Object.DestroyImmediate(forklift.gameObject);
    }

    // The deformable terrain's particles in the replay: each particle's compressed move and the corrections of whole
    // positions are read back as they were written.
    [Fact]
    public void TheTerrainsParticlesAreReadBackAsWritten()
    {
        var data = new ParticlesData { timeStamp = 2.5f };
        // One particle, id 7, with a compressed move of 200 in y and one whole-position
        // correction.
        data.transformsData = new[] { new TransformDataCompressor.CompressedTransformsData { Id = 7, scale = 3 } };
        data.transformsData[0].deltaPosition.y = 200;
        data.positionCorrector = new[] { new TransformDataCompressor.PositionTransformDataCorrector { Id = 7, position = new Vector3(1f, 2f, 3f) } };
        var file = new MemoryStream();
        new ReplayDeformableTerrainParticlesData(data).Write(new BinaryWriter(file));
        file.Position = 0;
        var read = new ReplayDeformableTerrainParticlesData();
        read.Read(new BinaryReader(file));
        Assert.Equal(200, read.Data.transformsData[0].deltaPosition.y);
        Assert.Equal(new Vector3(1f, 2f, 3f), read.Data.positionCorrector[0].position);
        // Equality must hold between the object read back and one made from the same data.
        Assert.True(read.Equals(new ReplayDeformableTerrainParticlesData(data)));
        // The reader consumed exactly what was written, with nothing left over.
        Assert.Equal(file.Length, file.Position);
    }
}
