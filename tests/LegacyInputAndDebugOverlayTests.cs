/*
 * Drives the dumper through the older joystick input manager, a debug gears panel and a replayed
 * test scene. DumperParts boots the host, lets it run for 1.5 s and disables the vehicle's
 * ConfigurableInput. It returns the game object holding the throttle component, and each test adds
 * its legacy component there. Axes and keys are set through Input.SetAxis and Input.SetKey and
 * reset in finally blocks, so a failing assertion still leaves them at zero for later tests.
 */
using Mock;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.Input;
using Xunit;

// The older input managers read the legacy input device; the developers' debug overlays.
public class LegacyInputAndDebugOverlayTests
{
    /// <summary>
    /// Machine comes back through the out parameter as the dynamics model. The returned object is
    /// where the managers and the panel hierarchy are placed.
    /// </summary>
    static GameObject DumperParts(out IVehicle machine)
    {
        Host.Boot.Start();
        EngineLoop.Run(1.5f, Host.Program.FrameStep);
        var userVehicle = Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle;
        machine = userVehicle.Dynamics;
        // The legacy manager drives the machine in place of the Rewired rig
        userVehicle.GetComponentInVehicle<ConfigurableInput>().enabled = false;
        return ((Component)machine.GetInteriorComponent<IThrotle>()).gameObject;
    }

    [Fact]
    public void TheLegacyDumperInputManagerDrivesTheDumperFromTheJoystick()
    {
        var parts = DumperParts(out var machine);
        parts.AddComponent<DumperInputManager>();
        // The assertions expect these two values back as throttle and service brake to two
        // decimals, so each axis must reach its control unscaled.
        Input.SetAxis("Joy1Axis10", 0.8f);
        Input.SetAxis("Joy1Axis9", 0.6f);
        try
        {
            EngineLoop.Run(1f, Host.Program.FrameStep);
            Assert.Equal(0.8f, machine.GetInteriorComponent<IThrotle>().NormalizedThrotle, 2);
            Assert.Equal(0.6f, machine.GetInteriorComponent<IDumperBrakes>().ServiceBrake, 2);
        }
        finally
        {
            Input.SetAxis("Joy1Axis10", 0f);
            Input.SetAxis("Joy1Axis9", 0f);
        }
    }

    [Fact]
    public void TheGearsOverlayShowsTheDumpersGearbox()
    {
        var parts = DumperParts(out _);
        var panel = new GameObject("Panel");
        // The panel ends up four levels deep (Panel under Canvas under Debug under the parts
        // object), so the gears info sits in the dumper's hierarchy.
        panel.transform.SetParent(new GameObject("Canvas").transform);
        panel.transform.parent.SetParent(new GameObject("Debug").transform);
        panel.transform.parent.parent.SetParent(parts.transform);
        var info = panel.AddComponent<Dumper775GearsInfo>();
        var texts = new[] { "textCurrentGear", "textDesireGear", "textLeverGear", "textCustomRPMs" };
        // The four Text fields are private instance fields, so reflection fills each one with a
        // new Text before the first frame runs.
        foreach (var name in texts)
            typeof(Dumper775GearsInfo).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(info, new GameObject(name).AddComponent<Text>());
        EngineLoop.Run(0.1f, Host.Program.FrameStep);
        // Read back by reflection because the field is not public.
        var current = (Text)typeof(Dumper775GearsInfo).GetField("textCurrentGear", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(info);
        // The expected text has a leading space, followed by currentGear read from the
        // Dumper775GearBox on the same parts object.
        Assert.Equal(" Current gear: " + parts.GetComponent<Dumper775GearBox>().currentGear, current.text);
    }
    // The test scene holds its controller and its dumper's mock joystick, whose button starts the engine
    [Fact]
    public void TheTestScenesControllerPicksItsDumperWhoseMockJoystickStartsTheEngine()
    {
        using (var log = new LogCapture())
        {
            try
            {
                // Replays Debug.xml instead of booting. The finally block stops the replay and
                // releases the button even when an assertion fails.
                Host.Replay.Play(System.IO.Path.Combine(Application.dataPath, "Debug.xml"));
                EngineLoop.Run(1.5f, Host.Program.FrameStep);
                Assert.True(log.Has("TestSceneController initiallized."));
                Assert.True(log.Has("Active Vehicles/CAT_775G/Physics(Clone)"));
                var machine = Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
                // Before any button is pressed, the key is expected to be already in the Drive
                // state.
                Assert.Equal(IgnitionState.Drive, machine.GetInteriorComponent<IIgnitionController>().KeyStatus);
                // Holding the first joystick button for half a second of frames is expected to
                // start the engine.
                Input.SetKey(KeyCode.Joystick1Button0, true);
                EngineLoop.Run(0.5f, Host.Program.FrameStep);
                Assert.True(machine.GetInteriorComponent<IEngine>().IsWorking());
            }
            finally
            {
                Input.SetKey(KeyCode.Joystick1Button0, false);
                Host.Replay.Stop();
            }
        }
    }
}
