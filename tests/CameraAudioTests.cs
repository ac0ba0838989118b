using System.Globalization;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Locutions;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// The trainee's cameras and the machine's sounds, as the host's exercise runs them.
public class CameraAudioTests
{
    static IVehicleService VehicleService() => Host.Boot.Context.Container.Resolve<IVehicleService>();

    // Starts the exercise and runs until it is loaded, then feeds the input lines (seconds from then, action, value).
    // The cockpit starts from rest, whatever an earlier run left held.
    static void StartAndDrive(float seconds, params string[] lines)
    {
        foreach (var action in new[] { "Vehicle_Key1", "Vehicle_Key2", "Vehicle_Throttle", "Vehicle_Brake" })
            Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
        Host.Boot.Start();
        var orchestrator = Host.Boot.Context.Container.Resolve<IOrchestrator>();
        // The 300-frame cap keeps an orchestrator that never gets ready from hanging the test, and
        // the drive then starts anyway.
        for (int i = 0; i < 300 && !orchestrator.OrchestratorReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
        HudTests.Drive(seconds, lines);
    }

    [Fact]
    public void TheDriversViewSitsAtTheMachinesCameraPivotAndTheCameraActionsSwitchIt()
    {
        using (var log = new LogCapture())
        {
            StartAndDrive(0.1f);
            var cameras = Host.Boot.Context.Container.Resolve<IAWSCameraService>();
            Assert.True(cameras.IsServiceReady);
            var view = cameras.MainCamera.transform;
            var machine = VehicleService().MainVehicle.Model3D.transform;
            Assert.Equal("DriverSeat", view.parent.name);
            Assert.True(view.parent.IsChildOf(machine));
            Assert.Equal(view.parent.position, view.position);
            // From the driver's seat the cab's pillars fade (CameraTransparencyManager); from outside they are opaque
            var pillars = machine.Find("Cab").GetComponent<MeshRenderer>().materials[0];
            // 3000 is Unity's Transparent queue and 2000 its opaque Geometry queue.
            Assert.Equal(3000, pillars.renderQueue);

            // The next external pivot: the view sits at the one behind the machine
            var pivot = cameras.NextPivot(TellaDor.Services.AWSCamera.PIVOT_TYPE.EXTERNAL);
            // A frame lets the pivot change take effect.
            EngineLoop.Frame(Host.Program.FrameStep);
            Assert.Equal("Behind", pivot.Id);
            Assert.Same(pivot.transform, view.parent);
            Assert.True(log.Has("View at Behind"));
            Assert.Equal(2000, pillars.renderQueue);
            // The screen's label names the external view (CameraPivotListener)
            var label = Object.FindObjectOfType<CameraPivotListener>().labelCameraId;
            Assert.Equal(Host.Boot.Project.Resolve<ILocalizationService>().Get("Behind"), label.text);
            Assert.True(label.transform.parent.gameObject.activeSelf);
            Assert.False(pillars.IsKeywordEnabled("_ALPHABLEND_ON"));

            // Following the machine: the camera FSM's smooth follow leaves the pivot and keeps 15 m behind it
            cameras.ChangeBehaviour(TellaDor.Services.AWSCamera.CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, machine.gameObject);
            EngineLoop.Run(0.5f, Host.Program.FrameStep);
            Assert.Null(view.parent);
            // The distance drops the height and compares only on the ground plane, to whole
            // metres.
            Assert.Equal(15f, Vector3.Distance(new Vector3(view.position.x, 0f, view.position.z), new Vector3(machine.position.x, 0f, machine.position.z)), 0);
            Assert.Equal("SMOOTH_FOLLOW", cameras.MainCamera.GetComponent<PlayMakerFSM>().ActiveStateName);

            // A behaviour that is not registered leaves the view as it is
            Host.Boot.Context.Container.Resolve<IAWSCameraSystem>().ChangeBehaviour(cameras.MainLogicCamera, "Unknown");
            // An unknown behaviour is logged and the FSM stays in SMOOTH_FOLLOW.
            Assert.True(log.Has("Failed to change behaviour with id [Unknown]. Behaviour not found"));
            Assert.Equal("SMOOTH_FOLLOW", cameras.MainCamera.GetComponent<PlayMakerFSM>().ActiveStateName);
        }
    }

    // Presses a gear lever position and lets it go, then gives the managers a few frames.
    static void Shift(string action)
    {
        Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 1f);
        // The hold and then the release give the gearbox a press and a let-go on separate frames.
        EngineLoop.Run(0.1f, Host.Program.FrameStep);
        Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
        EngineLoop.Run(0.1f, Host.Program.FrameStep);
    }

    [Fact]
    public void AShiftWithoutTheClutchPlaysTheWrongGearWarningOnAManualGearbox()
    {
        try
        {
            StartAndDrive(1f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            var model = VehicleService().MainVehicle.Model3D;
            // The cast reaches isAutomatic, and it throws if the machine's gearbox is not a
            // DumperGearBox.
            var gearbox = (DumperGearBox)VehicleService().MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            // The warning counts as playing when any source is playing the "Gear" clip. Sources
            // with no clip are skipped.
            bool Warning() => model.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == "Gear");

            // The automatic gearbox: going into drive is no wrong shift
            Shift("Gearbox_Neutral");
            // Neutral comes first, so Drive is taken from neutral.
            Shift("Gearbox_Drive");
            Assert.Equal(1, gearbox.Gear());
            Assert.False(Warning());

            // The same gearbox worked by hand: into reverse without the clutch
            gearbox.isAutomatic = false;
            Shift("Gearbox_Reverse");
            Assert.Equal(-1, gearbox.Gear());
            Assert.True(Warning());
        }
        finally
        {
            Rewired.ReInput.players.GetPlayer(0).SetActionValue("Vehicle_Key1", 0f);
        }
    }

    [Fact]
    public void ALocutionIsSpokenThroughTheTextToSpeech()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            var locutions = Host.Boot.Project.Resolve<IGlobalLocutionService>();
            bool started = false, completed = false;
            // The handlers are kept in variables so that finally can unsubscribe the same
            // delegates.
            System.Action onStarted = () => started = true, onCompleted = () => completed = true;
            locutions.OnSpeakStarted += onStarted;
            locutions.OnSpeakCompleted += onCompleted;
            try
            {
                Assert.True(locutions.IsServiceReady);
                locutions.Speak(new Locution("Start", "Arranque el motor y suelte el freno de estacionamiento"));
                // Started is checked straight after Speak, with no frame run between them.
                Assert.True(started && locutions.IsSpeaking);
                Assert.True(log.Has("Speaker: \"Arranque el motor y suelte el freno de estacionamiento\""));
                // Four seconds give the spoken text time to end.
                EngineLoop.Run(4f, Host.Program.FrameStep);
                Assert.True(completed);
                Assert.False(locutions.IsSpeaking);

                // A locution by its id takes its text from the localization; one stopped is told as ended at once
                completed = false;
                locutions.Speak("Locution_0042");
                Assert.True(log.Has("Speaker: \"" + Host.Boot.Project.Resolve<ILocalizationService>().Get("Locution_0042") + "\""));
                locutions.Stop();
                // Stop raises the completed event at once, with no frame run.
                Assert.True(completed && !locutions.IsSpeaking);
            }
            finally
            {
                locutions.OnSpeakStarted -= onStarted;
                locutions.OnSpeakCompleted -= onCompleted;
            }
        }
    }

    /// <summary>
    /// Single throws unless exactly one source plays the Motor_On clip.
    /// </summary>
    static AudioSource EngineSound() => VehicleService().MainVehicle.Model3D.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "Motor_On");

    [Fact]
    public void TheEngineSoundFollowsTheDumpersRpm()
    {
        try
        {
            StartAndDrive(1.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            var engine = VehicleService().MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            var sound = EngineSound();
            Assert.True(sound.isPlaying && sound.loop);
            float idlePitch = sound.pitch, idleVolume = sound.volume;
            // The shapes of the audio project: Rpm (the rpm's place between idle and maximum) sets the volume from 0.2 to 1 and the pitch from 0.8 to 1.6
            float rpm = Mathf.InverseLerp(engine.MinRpm, engine.MaxRpm, engine.Rpm());
            Assert.Equal(Mathf.Lerp(0.8f, 1.6f, rpm), idlePitch, 1);

            Rewired.ReInput.players.GetPlayer(0).SetActionValue("Vehicle_Throttle", 1f);
            EngineLoop.Run(1.5f, Host.Program.FrameStep);
            // The message reports the rpm and pitches if the assert fails.
            Assert.True(sound.pitch > idlePitch + 0.2f && sound.volume > idleVolume + 0.1f, $"rpm {engine.Rpm()}, pitch {sound.pitch} (idle {idlePitch})");
        }
        finally
        {
            Rewired.ReInput.players.GetPlayer(0).SetActionValue("Vehicle_Throttle", 0f);
            Rewired.ReInput.players.GetPlayer(0).SetActionValue("Vehicle_Key1", 0f);
        }
    }
}
