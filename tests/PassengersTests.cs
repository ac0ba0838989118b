/*
 * Boots the bus exercise, waits for the orchestrator, then works the passengers through input
 * presses, direct service calls, a compiled exercise script and a replay. Helpers resolve services
 * from the boot's container, step frames, press an action, move the chassis body along z into or
 * out of the bus stop, and find the single passenger of a type. Checks read data bus request keys,
 * passenger activity, logged lines, the view's tiredness and replayed objects.
 */
using System.IO;
using System.Linq;
using MojoSharp.Compilator;
using MojoSharp.Context;
using MojoSharp.Machine;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// The bus's passengers at the scenery's bus stop, the machine's perception, the
// exercise scripts' Bus and Driver, the passengers' writer on the live bus and their replay.
public class PassengersTests
{
    static T Resolve<T>() where T : class => Host.Boot.Context.Container.Resolve<T>();

    static void Frames(float seconds) => EngineLoop.Run(seconds, Host.Program.FrameStep);

    static void StartExercise()
    {
        Host.Boot.Start();
        var orchestrator = Resolve<IOrchestrator>();
        // Frames are stepped until the orchestrator is ready or five seconds of game time pass;
        // the loop ends without failing either way, so a late orchestrator shows up only in later
        // assertions.
        for (float end = Time.time + 5f; !orchestrator.OrchestratorReady && Time.time < end; )
            EngineLoop.Frame(Host.Program.FrameStep);
    }

    /// <summary>
    /// An unwritten key reads as false, as does one written false; a written value that is not a
    /// bool would throw on the cast.
    /// </summary>
    static bool Requested(DataBusKey key) => Resolve<IDataBusService>().TryRead(key, out DataBusObject data) && (bool)data.Value;

    static void Press(string action)
    {
        // Player 0 gets the action set to 1 for 0.1 s of frames and then back to 0, so each press
        // is a full down and up.
        var player = ReInput.players.GetPlayer(0);
        player.SetActionValue(action, 1);
        Frames(0.1f);
        player.SetActionValue(action, 0);
        Frames(0.1f);
    }

    // The machine's box (its chassis' AGX body, tagged Player) moved into the bus stop's area or out of it, standing still.
    static void MoveTheBus(float z)
    {
        // The body is placed at x 0, y 0 and the given z; the tests use 12 for inside the stop and
        // 0 for outside.
        GameObject.FindWithTag("Player").GetComponent<AGXUnity.RigidBody>().Native.setPosition(new agx.Vec3(0, 0, z));
        Frames(0.2f);
    }

    static PassengerDescriptor Passenger(PassengerType type) =>
        Object.FindObjectsOfType<PassengerDescriptor>(true).Single(p => p._passengerType == type);

    [Fact]
    public void TheMachinePerceivesThroughTheBasicPerception()
    {
        StartExercise();
        var machine = Resolve<IVehicleService>().MainVehicle;
        Assert.IsType<BasicPerceptionController>(machine.PerceptionController);
        Assert.False(machine.PerceptionController.IsRoofed);
    }

    [Fact]
    public void TheStopRequestsGoOnTheBusAndArReleasedWhenTheBusStandsAtTheStop()
    {
        StartExercise();
        using (var log = new LogCapture())
        {
            Press("Passenger_StopRequestedByCommon");
            Press("Passenger_UploadRequestedByHandicapped");
            Assert.True(Requested(DataBusKey.StopRequestedByCommon));
            // The handicapped upload press is expected to leave no handicapped stop request on the
            // bus.
            Assert.False(Resolve<IDataBusService>().TryRead(DataBusKey.StopRequestedByHandicapped, out _));

            MoveTheBus(12f);
            Assert.False(Requested(DataBusKey.StopRequestedByCommon));
            // At the stop the handicapped passenger's object turns inactive while the common one's
            // stays active.
            Assert.False(Passenger(PassengerType.Handicapped).gameObject.activeSelf);
            Assert.True(Passenger(PassengerType.Common).gameObject.activeSelf);
            MoveTheBus(0f);
            Assert.True(log.Has("PassengersService The bus leaves BusStop"));

            // Nobody is left at the stop to wait for the bus
            Resolve<IPassengersService>().UploadRequested(PassengerType.Handicapped);
            Assert.True(log.Has("No bus stop has a Handicapped passenger to wait for the bus"));
            Press("Passenger_ReleasePassengersRequests");
            Assert.True(Passenger(PassengerType.Handicapped).gameObject.activeSelf);
        }
    }

    [Fact]
    public void AnExerciseScriptAsksTheBusForAStopAndSetsTheDriversTiredness()
    {
        // The exercise as the menus choose it, with the driver's state among its parameters: the view shows its effects
        var context = Host.Boot.Project.Resolve<IContextService>();
        // TIREDNESS_LEVEL starts at NONE, so HIGH read on the view afterwards can only come from
        // the script.
        context.CurrentExerciseConfiguration = new TellaDor.ExerciseConfiguration(new TellaDor.ExerciseTemplate("1", "FREE", "") { Scenery = "Quarry" })
            { Id = "1", Parameters = new[] { new TellaDor.Configuration.Param { key = "TIREDNESS_LEVEL", value = "NONE" } } };
        StartExercise();
        using (var log = new LogCapture())
        try
        {
            var mainThread = new GameObject("MojoSharp").AddComponent<MainThreadHelper>();
            var vm = new VirtualMachine(new Context(), mainThread, Host.Boot.Context.Container);
            // "TALL" is not accepted by Bus.StopRequest, so that call fails and is logged, while
            // the script still goes on to the handicapped request and the tiredness.
            vm.Run(new Compiler().Compile("Bus.StopRequest(\"TALL\");\nBus.StopRequest(\"handicapped\");\nDriver.SetTirednessLevel(\"HIGH\");"));
            Frames(0.1f);
            Object.Destroy(mainThread.gameObject);

            Assert.True(log.Has("MojoSharp: Bus.StopRequest failed"));
            Assert.True(Requested(DataBusKey.StopRequestedByHandicapped));
            Assert.False(Resolve<IDataBusService>().TryRead(DataBusKey.StopRequestedByCommon, out _));
            var view = Resolve<IAWSCameraService>().MainLogicCamera.EnvironmentCameras[0].GetComponent<UserBehavior>();
            Assert.Equal(TirednessLevel.HIGH, view.Tiredness);
        }
        finally { context.CurrentExerciseConfiguration = null; }
    }

    [Fact]
    public void APassengerThatGetsOnIsPlayedBackWithItsWheelchair()
    {
        StartExercise();
        Resolve<IPassengersService>().UploadRequested(PassengerType.Handicapped);
        Frames(1f);
        MoveTheBus(12f);
        // The passenger's registry id is read before Quit so the same object can be found in the
        // replay.
        int id = Passenger(PassengerType.Handicapped).GetComponent<RegistrableIdentity>().InstanceID;
        Host.Boot.Quit();
        try
        {
            Host.Replay.Play(Path.Combine(Application.dataPath, "Replay.xml"));
            Frames(0.5f);
            var replay = Resolve<ISceneReplayService>();
            GameObject passenger = replay.GetReplayObjectById(id);
            Assert.True(passenger.activeSelf);
            Assert.Equal(Animator.StringToHash("Waiting"), passenger.GetComponent<PassengerAnimationController>().GetFullHash());
            Assert.Equal(PassengerType.Handicapped, passenger.GetComponent<PassengerDescriptor>()._passengerType);
            Assert.Same(passenger.transform, passenger.GetComponentInChildren<PieceDescriptor>(true).transform.parent);
            // Playing on to the replay's last time ends with the passenger inactive again.
            Frames(replay.LastReplayTime);
            Assert.False(passenger.activeSelf);
        }
        finally { Host.Replay.Stop(); }
    }
}
