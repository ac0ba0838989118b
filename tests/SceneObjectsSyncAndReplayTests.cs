/*
 * Records a four-second session once, then plays its replay. Every frame it samples the warning
 * light's material colours, the gate panel's image colours and the angles of the reflector and
 * barrier into static sets. Both facts share that state through RecordAndPlay, whose flag lets the
 * first caller do the work and the second reuse it, so either fact may run first. One fact
 * searches the recording's log for each sync's command and start line and runs a backhoe session
 * of its own. The other compares the sampled sets with exact values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Xunit;

// The scene's blinking warning light and gate panel (whose barrier rises for go), and the parked truck's cargo, lights and scale: their syncs send
// their state in a session, and the replay shows the colours that the session recorded.
public class SceneObjectsSyncAndReplayTests
{
    /// <summary>
    /// These are the log lines of the recording session. They are copied out before its LogCapture
    /// is disposed so both facts can search them later.
    /// </summary>
    static readonly List<string> RecordLog = new List<string>();
    /// <summary>
    /// Sets, not lists: only the distinct values seen matter, so a colour held for many frames
    /// counts once.
    /// </summary>
    static readonly HashSet<string> LampColors = new HashSet<string>(), PanelColors = new HashSet<string>();
    static readonly HashSet<int> BarrierAngles = new HashSet<int>(), ReflectorAngles = new HashSet<int>();
    static bool done;

    /// <summary>
    /// Steps whole frames until game time passes the deadline, calling frame after each one. The
    /// last frame may overshoot, so the number of frames depends on the frame step.
    /// </summary>
    static void Run(float seconds, System.Action frame = null)
    {
        for (float end = Time.time + seconds; Time.time < end; )
        {
            EngineLoop.Frame(Host.Program.FrameStep);
            frame?.Invoke();
        }
    }

    static void RecordAndPlay()
    {
        // Without this guard a second call would record again, append duplicate lines to RecordLog
        // and add a second playback's samples to the sets.
        if (done)
            return;
        done = true;
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            Run(4f);
            // The recording session is ended before Play reads Replay.xml from the data folder.
            Host.Boot.Quit();
            RecordLog.AddRange(log.Lines);
        }
        try
        {
            Host.Replay.Play(Path.Combine(Application.dataPath, "Replay.xml"));
            var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
            // Half a second lets the replay create its objects before they are looked up by the
            // ids the recording used.
            Run(0.5f);
            var lamp = replay.GetReplayObjectById(Host.QuarrySignalsNet.WarningLightId).GetComponent<MaterialColorDescriptor>();
            var panel = replay.GetReplayObjectById(Host.QuarrySignalsNet.GatePanelId).GetComponent<ImageColorDescriptor>();
            Run(3f, () =>
            {
                LampColors.Add(lamp.renderers[0].material.GetColor("_Color") + " " + lamp.renderers[1].material.GetColor("_EmissionColor"));
                PanelColors.Add(string.Join(" ", panel.images.Select(i => i.color.ToString())));
                // The modulo folds 360 into 0, so a full turn and no turn count as the same
                // quarter.
                ReflectorAngles.Add(Mathf.RoundToInt(lamp.transform.Find("Reflector").eulerAngles.y) % 360);
                BarrierAngles.Add(Mathf.RoundToInt(panel.transform.Find("Barrier").eulerAngles.z));
            });
        }
        finally { Host.Replay.Stop(); }
    }

    [Fact]
    public void TheSceneObjectsSyncsSendTheirState()
    {
        RecordAndPlay();
        // Each entry names its sync before the colon and the command after it. Entries that end in
        // an open bracket accept any arguments.
        foreach (var command in new[] { "ColorMaterialSync: command CmdSend(", "ColorImageSync: command CmdSend(Color[2])",
            "MaterialSync: command CmdBroadcast(0, 1)", "TrafficVehiclesSandCargoAnimationSync: command CmdBroadcastSetSandAnimator(0, 774574791, 0.5)",
            "TrafficVehicleLightSync: command CmdSendLights(", "VPPLoadManagerSync: command CmdSend(0)",
            "AGXKinematicRigidbodySync: command CmdSendAGXRigidbodyData(Vector3[1], Quaternion[1])",
            "FreeRouteEntityAnimationSync: command CmdSendIsMoving(True, 1.388889)" })
        {
            // For "VPPLoadManagerSync: command CmdSend(0)", sync is "VPPLoadManagerSync". A
            // matching line must start with "[UNet] VPPLoadManagerSync netId " and contain ":
            // command CmdSend(0)".
            var sync = command.Substring(0, command.IndexOf(':'));
            Assert.Contains(RecordLog, l => l.StartsWith("[UNet] " + sync + " netId ") && l.Contains(command.Substring(sync.Length)));
        }
        Assert.Contains(RecordLog, l => l.StartsWith("[GraphicLayerNetBehaviour] Vehicles/CAT_775G/Physics(Clone)") && l.Contains("starts on the network"));
        Assert.Contains(RecordLog, l => l.StartsWith("[ScaleSync] ParkedTruck") && l.Contains("starts on the network"));
        Assert.Contains(RecordLog, l => l.StartsWith("[RigidBodiesNetBehaviour] Vehicles/CAT_775G/Physics(Clone)") && l.Contains("starts on the network"));
        Assert.Contains("[GameObjectBasicSync] WarningLight: identity set up (server only False, local player authority True), no transform sync", RecordLog);
        // The backhoe's rotary light and dust name the model where they go
        using (var log = new LogCapture())
        using (var cockpit = new MachineTests.Cockpit(MachineTests.ExerciseWith(Host.Vehicles.Backhoe)))
        {
            cockpit.Drive(2f);
            // The netId is read from the live model identity, so the expected parent argument is
            // whatever id the network gave the model in this run.
            var model = Object.FindObjectsOfType<UnityEngine.Networking.NetworkIdentity>().First(i => i.name == "Vehicles/" + Host.Vehicles.Backhoe + "/Model(Clone)");
            Assert.Contains(log.Lines, l => l.StartsWith("[UNet] AttachRotaryLightSync netId ") && l.Contains(": command CmdSendParent(" + model.netId + ")"));
            Assert.Contains(log.Lines, l => l.StartsWith("[UNet] AttachToVehicleGraphicUnsync netId ") && l.Contains(": command CmdSendParent(" + model.netId + ")"));
        }
    }

    // The replay has no blinking of its own: the colours that change are the recording's
    [Fact]
    public void TheReplayShowsTheRecordedColours()
    {
        RecordAndPlay();
        Assert.Contains(RecordLog, l => l.StartsWith("ReplayRecordController WarningLight: MATERIAL_COLOR wrote"));
        // Exactly two lamp states, each with its emission equal to its base colour. Set equality
        // fails on any extra colour seen during playback.
        Assert.Equal(new HashSet<string> { "RGBA(1.000, 0.600, 0.000, 1.000) RGBA(1.000, 0.600, 0.000, 1.000)", "RGBA(0.000, 0.000, 0.000, 1.000) RGBA(0.000, 0.000, 0.000, 1.000)" }, LampColors);
        // The panel's two images swap between red with grey and grey with green, and nothing else
        // shows.
        Assert.Equal(new HashSet<string> { "RGBA(1.000, 0.000, 0.000, 1.000) RGBA(0.500, 0.500, 0.500, 1.000)", "RGBA(0.500, 0.500, 0.500, 1.000) RGBA(0.000, 1.000, 0.000, 1.000)" }, PanelColors);
        // the gate's barrier rises and falls as recorded (AGXTRANSFORMS)
        Assert.Equal(new HashSet<int> { 0, 80 }, BarrierAngles);
        // and the light's reflector turns its quarters (MULTIPLE_TRANSFORMS)
        Assert.True(ReflectorAngles.Count >= 3 && ReflectorAngles.All(a => a % 90 == 0), string.Join(", ", ReflectorAngles));
    }
}
