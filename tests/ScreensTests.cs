/*
 * Drives the trainee's login screens from a timed script and clicks an instructor charge button.
 * It also asks the special-screen service for a screen, then checks PlayMaker state names, context
 * values and the objects left in the scene.
 */
using System.Linq;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using Xunit;

// The screens around the drive, the instructor's panels, the special screens and the minimap.
public class ScreensTests
{
    /// <summary>
    /// Looks up the spawned instance by its "(Clone)" suffix; if the instance is absent, Find
    /// returns null and GetComponent throws.
    /// </summary>
    static PlayMakerFSM Fsm(string name) => GameObject.Find(name + "(Clone)").GetComponent<PlayMakerFSM>();

    [Fact]
    public void TheCIPLoginRefusesAnEmptyCIPThenTakesTheTraineesCIPAndCPFAndTheExerciseStarts()
    {
        var context = Host.Boot.Project.Resolve<IContextService>();
        // A fresh student, so the CIP read back below can only come from this login.
        context.CurrentStudent = new BaseStudent();
        using (var log = new LogCapture())
        {
            Host.Screens.Start(new[] { "0.2 Accept", "0.4 CIP 12345678901", "0.6 Accept", "0.8 CPF 98765432100", "0.9 AcceptCPF", "0.95 Click AcceptFreePractice", "1.0 Click AcceptExercise" });
            try
            {
                // At 0.3 s only the first Accept has run, with the CIP field still empty, so both
                // state machines must still be on their login states.
                EngineLoop.Run(0.3f, Host.Program.FrameStep);
                Assert.Equal("CIP Login", Fsm("LoginFsm").ActiveStateName);
                Assert.Equal("Login", Fsm("SimulatorFsm").ActiveStateName);
                Assert.True(log.Has("Login: Accept '': field '', help hidden, incorrect format shown"));
                // Another 2.2 s carries the run well past the script's last entry at 1.0 s.
                EngineLoop.Run(2.2f, Host.Program.FrameStep);
            }
            finally { Host.Screens.Stop(); }
            Assert.Equal("12345678901", context.CurrentStudent.CIP);
            Assert.Equal("98765432100", Fsm("LoginFsm").FsmVariables.FindFsmString("CPF").Value);
            Assert.Equal("Exercise Confirmed", Fsm("LoginFsm").ActiveStateName);
            Assert.Equal("Exercise", Fsm("SimulatorFsm").ActiveStateName);
        }
    }

    [Fact]
    public void TheInstructorsChargeLevelButtonSetsTheSessionsSceneDumpersChargeAndShowsItsLevel()
    {
        Host.Boot.Start();
        EngineLoop.Run(1.5f, Host.Program.FrameStep);
        var button = Object.FindObjectsOfType<UnityEngine.UI.Toggle>().First(t => t.name == "Charge75Button");
        button.GetComponent<TellaDor.HUD.HCOM_PI_Value>().OnPointerClick(null);
        // The click stores the charge as the string "0.75" among the modified exercise parameters.
        Assert.Equal("0.75", Host.Boot.Project.Resolve<IContextService>().ModifiedExerciseParameteres["SCENE_DUMPERS_WEIGHT_CHARGE"]);
        Assert.True(button.isOn);
        // The toggles share a parent, and only the clicked one may be on afterwards.
        Assert.Equal(new[] { "Charge75Button" }, button.transform.parent.GetComponentsInChildren<UnityEngine.UI.Toggle>().Where(t => t.isOn).Select(t => t.name));
    }

    [Fact]
    public void TheSpecialScreenServiceShowsTheRolloverScreenFromItsDatabaseOnceAtItsPlace()
    {
        Host.Boot.Start();
        EngineLoop.Run(1.5f, Host.Program.FrameStep);
        var service = Host.Boot.Context.Container.Resolve<ISpecialScreenService>();
        service.ShowScreen(SpecialScreenID.RolloverPrevention, 10f, 20f, 300f, 200f);
        // The second identical request must not add a second screen.
        service.ShowScreen(SpecialScreenID.RolloverPrevention, 10f, 20f, 300f, 200f);
        EngineLoop.Run(0.1f, Host.Program.FrameStep);
        var screens = Object.FindObjectsOfType<RolloverPreventionScreen>();
        Assert.Single(screens);
        // The last two arguments become the screen's RectTransform size.
        Assert.Equal(new Vector2(300f, 200f), screens[0].GetComponent<RectTransform>().sizeDelta);
    }
}
