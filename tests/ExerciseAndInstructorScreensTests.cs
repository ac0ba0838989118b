/*
 * Drives the login, instructor and result screens, either through a timed script given to
 * Host.Screens or through a booted exercise, then checks what the screens show and which states
 * the PlayMaker state machines reach. Screen objects are found in the scene by type or name, and
 * state machines by their prefab's clone name. Tests that start Host.Screens stop it in a finally
 * block, and tests that register network handlers or hold keys undo them the same way, so the
 * cleanup runs even when an assertion fails.
 */
using System.Linq;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using Xunit;

// The exercise confirmation, the results, the instructor's panels and the minimap.
public class ExerciseAndInstructorScreensTests
{
    /// <summary>
    /// Instantiated prefabs carry the "(Clone)" suffix, so the prefab's name is passed; if the
    /// object is not in the scene, Find returns null and GetComponent throws.
    /// </summary>
    static PlayMakerFSM Fsm(string name) => GameObject.Find(name + "(Clone)").GetComponent<PlayMakerFSM>();

    [Fact]
    public void TheExerciseConfirmationShowsTheExercisesParametersButWhatTheMachineLacksAndItsAcceptStartsTheExercise()
    {
        // The student is set on the project-level context before the login script runs.
        Host.Boot.Project.Resolve<IContextService>().CurrentStudent = new BaseStudent();
        // Each entry is a time in seconds and an action; running 0.6 s carries the script past the
        // free-practice accept at 0.5 s to the exercise confirmation.
        Host.Screens.Start(new[] { "0.1 CIP 12345678901", "0.2 Accept", "0.3 CPF 98765432100", "0.4 AcceptCPF", "0.5 Click AcceptFreePractice" });
        try
        {
            EngineLoop.Run(0.6f, Host.Program.FrameStep);
            var confirm = Object.FindObjectOfType<HDES_ExerciseConfirm>();
            // Joins each row as title then value in child order, so the expected strings also fix
            // the order of the rows.
            string Rows(UnityEngine.UI.VerticalLayoutGroup grid) => string.Join(", ", grid.GetComponentsInChildren<HDES_InfoParam>()
                .Select(r => r.m_Title.text + " " + r.m_Value.text));
            Assert.Equal("Session time 10 min, Scenario Quarry, Time of day DAY, Weather RAINY, Weather intensity MODERATE, Traffic Medium", Rows(confirm.gridScenaryParameters));
            Assert.Equal("Machine CAT 775G", Rows(confirm.gridVehicleParameters));
            // The simulator machine stays in Login until the confirmation is accepted.
            Assert.Equal("Login", Fsm("SimulatorFsm").ActiveStateName);
            // The click goes straight to the button's handler with no pointer data; 1.5 s of
            // frames then let both state machines move on.
            confirm.acceptButton.GetComponent<HFsmEventButton>().OnPointerClick(null);
            EngineLoop.Run(1.5f, Host.Program.FrameStep);
        }
        finally { Host.Screens.Stop(); }
        Assert.Equal("Exercise Confirmed", Fsm("LoginFsm").ActiveStateName);
        Assert.Equal("Exercise", Fsm("SimulatorFsm").ActiveStateName);
    }

    [Fact]
    public void WhenTheTraineeEndsTheExerciseTheResultsScreenShowsItsErrorsByKind()
    {
        Host.Boot.Start();
        // Accelerating in neutral (an efficiency error), then the trainee escapes
        HudTests.Drive(4.2f, "1.2 Vehicle_Key1 1", "1.5 Vehicle_Key2 1", "1.8 Vehicle_Key2 0", "2.0 Gearbox_Neutral 1", "2.1 Gearbox_Neutral 0",
            "2.5 Vehicle_Throttle 1", "3.5 Vehicle_Throttle 0", "3.8 Exercise_EscapePressed 1", "4.0 Exercise_EscapePressed 0");
        Assert.Equal("Results", Fsm("SimulatorFsm").ActiveStateName);
        var results = Object.FindObjectOfType<HDES_ResultsParamDescription>();
        Assert.Equal("CAT 775G DUMPER", results.DescriptionRowHeaderLabel.text);
        // Counts show as "x" followed by the number: no security errors, one efficiency error.
        Assert.Equal("x0", results.SecurityErrorText.text);
        Assert.Equal("x1", results.EfficiencyErrorText.text);
    }

    [Fact]
    public void TheInstructorsSpawnButtonHasTheSpawnerPlaceTheMachineAtItsSpawnPoint()
    {
        Host.Boot.Start();
        EngineLoop.Run(1.5f, Host.Program.FrameStep);
        var chassis = Host.Boot.Context.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics
            .GetInteriorComponent<VehicleDynamics.IVehicleTransform>().Transform;
        // The machine starts at the origin, so the move to (-30, 0, 0) comes from the button
        // alone.
        Assert.Equal(Vector3.zero, chassis.position);
        var button = Object.FindObjectsOfType<UnityEngine.UI.Toggle>().First(t => t.name == "Spawn2Button");
        // The click also switches the toggle on; a tenth of a second of frames lets the spawner
        // move the chassis.
        button.GetComponent<HCOM_PI_SpawnValue>().OnPointerClick(null);
        EngineLoop.Run(0.1f, Host.Program.FrameStep);
        Assert.True(button.isOn);
        Assert.Equal(new Vector3(-30f, 0f, 0f), chassis.position);
    }

    [Fact]
    public void TheMinimapShowsTheMachineAndTheLoadZoneAndTheInstructorTurnsTheMachineFromItThroughAPopup()
    {
        Host.Boot.Start();
        EngineLoop.Run(1.5f, Host.Program.FrameStep);
        // Icons are keyed by their target's name, so two targets with one name would make
        // ToDictionary throw; the machine's icon is picked by a name containing "Physics".
        var icons = Object.FindObjectOfType<minimap.LogicMinimap>().Items.ToDictionary(i => i.Key.Target.name, i => i.Value.anchoredPosition);
        Assert.Equal(new Vector2(0f, 18f), icons["LoadZone"]);
        Assert.Equal(Vector2.zero, icons.Single(i => i.Key.Contains("Physics")).Value);
        var turn = Object.FindObjectOfType<MinimapUserVehicleRotation>();
        // The pointer-down is sent while left shift is held and opens the popup whose accept
        // button is found next; shift is released in finally even if the call throws.
        Input.SetKey(KeyCode.LeftShift, true);
        try { turn.OnPointerDownDelegate(new UnityEngine.EventSystems.PointerEventData(null)); }
        finally { Input.SetKey(KeyCode.LeftShift, false); }
        // Single requires exactly one accept button on screen.
        var accept = Object.FindObjectsOfType<HDialogButton>().Single(b => b.DialogSignal == DIALOG_SIGNAL.ACCEPT);
        accept.OnPointerClick(null);
        EngineLoop.Run(0.1f, Host.Program.FrameStep);
        // Accepting turns the target to 180° about y, and afterwards no popup button is left in
        // the scene.
        Assert.Equal(180f, turn.Target.eulerAngles.y, 1);
        Assert.Empty(Object.FindObjectsOfType<HDialogButton>());
    }

    [Fact]
    public void TheInstructorsPedalsGraphSamplesThePedalsAndItsTogglesShowOrHideTheirChannels()
    {
        Host.Boot.Start();
        // The drive stops at 3.5 s with the throttle still held from 2.0 s, so the gas channel's
        // last sample is 1.
        HudTests.Drive(3.5f, "1.2 Vehicle_Key1 1", "1.5 Vehicle_Key2 1", "1.8 Vehicle_Key2 0", "2.0 Vehicle_Throttle 1");
        var graph = Object.FindObjectOfType<TelemetryGraphManager>();
        var gas = graph.Channels.Single(c => c.Id == TellaDor.Services.Telemetry.TelemetryId.GasPedal);
        Assert.Equal(1f, gas.Samples.Last());
        var brake = graph.transform.Find("BrakeToggle").GetComponent<UnityEngine.UI.Toggle>();
        // Unticking the brake toggle hides channel 0, which the test takes to be the brake, and
        // leaves the gas channel visible.
        brake.isOn = false;
        Assert.False(graph.Channels[0].Visible);
        Assert.True(gas.Visible);
    }

    [Fact]
    public void TheInstructorsCollisionsButtonAsksTheServerForThePhysicsAndGoesBackWhenItFails()
    {
        Host.Boot.Start();
        EngineLoop.Run(1.5f, Host.Program.FrameStep);
        var network = Host.Boot.Context.Container.Resolve<INetworkMessageService>();
        // Stays null until the handler runs, so the check after the click also fails if no request
        // was sent.
        TellaDor.Services.Network.Messages.PIPhysicsChangeNetMessage asked = null;
        // The handler captures the activation request that the button sends; it is unregistered in
        // finally.
        network.RegisterServerMessageHandler(NetMessageType.C2S_PI_PHYSICS_ACTIVATE,
            message => asked = message.ReadMessage<TellaDor.Services.Network.Messages.PIPhysicsChangeNetMessage>());
        try
        {
            var panel = Object.FindObjectOfType<HDES_PI_InstructorCollision>();
            var enable = (UnityEngine.UI.Toggle)panel.EnableButton;
            Assert.True(((UnityEngine.UI.Toggle)panel.DisableButton).isOn);
            enable.GetComponent<HCOM_PI_PhysicsButton>().OnPointerClick(null);
            // The request and the enable toggle are checked right after the click, with no frames
            // run.
            Assert.True(asked.activate);
            Assert.True(enable.isOn);
            // A NETPHYSICS error sent to the client puts the panel back on its disable toggle.
            network.ClientSendErrorMessage(NetError.NETPHYSICS);
            Assert.True(((UnityEngine.UI.Toggle)panel.DisableButton).isOn);
        }
        finally { network.UnRegisterServerMessageHandler(NetMessageType.C2S_PI_PHYSICS_ACTIVATE); }
    }
}
