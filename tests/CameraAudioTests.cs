using System.Globalization;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// Groups 43 and 44: the trainee's cameras and the machine's sounds, as the host's exercise runs them.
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
        for (int i = 0; i < 300 && !orchestrator.OrchestratorReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
        float start = Time.time;
        var input = new Host.InputFile(lines.Select(l =>
        {
            var p = l.Split(' ');
            return (float.Parse(p[0], CultureInfo.InvariantCulture) + start).ToString(CultureInfo.InvariantCulture) + " " + p[1] + " " + p[2];
        }));
        while (Time.time < start + seconds)
        {
            input.Apply();
            EngineLoop.Frame(Host.Program.FrameStep);
        }
    }

    // Presses a gear lever position and lets it go, then gives the managers a few frames.
    static void Shift(string action)
    {
        Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 1f);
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
            var gearbox = (DumperGearBox)VehicleService().MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            bool Warning() => model.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == "Gear");

            // The automatic gearbox: going into drive is no wrong shift
            Shift("Gearbox_Neutral");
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
            Assert.True(sound.pitch > idlePitch + 0.2f && sound.volume > idleVolume + 0.1f, $"rpm {engine.Rpm()}, pitch {sound.pitch} (idle {idlePitch})");
        }
        finally
        {
            Rewired.ReInput.players.GetPlayer(0).SetActionValue("Vehicle_Throttle", 0f);
            Rewired.ReInput.players.GetPlayer(0).SetActionValue("Vehicle_Key1", 0f);
        }
    }
}
