/*
 * Runs the trainee login flow two ways. In the first, the container's factory builds a PlayMaker
 * login FSM, which must reach Identified and hold a non-empty fingerprint string. In the second, a
 * scripted screen input with no finger must log the failure and the FSM's failure state.
 */
using HutongGames.PlayMaker;
using TellaDor;
using UnityEngine;
using Xunit;

// The trainee is identified at the login.
public class LoginTests
{
    [Fact]
    public void TheLoginFsmIdentifiesTheTraineeByTheFingerprintThatTheReaderScans()
    {
        // Start runs before the capture begins, so messages logged during boot are not recorded.
        Host.Boot.Start();
        using (var log = new LogCapture())
        {
            GameObject login = Host.Boot.Context.Container.Resolve<FsmFactory>().CreateAndInjectLoginFsm();
            EngineLoop.Run(0.1f, Host.Program.FrameStep);
            var fsm = login.GetComponent<PlayMakerFSM>();
            Assert.Equal("Identified", fsm.ActiveStateName);
            Assert.True(log.Has("Fingerprint reading successful"));
            Assert.NotEmpty(fsm.Fsm.Variables.GetVariable<FsmString>("Fingerprint64WSQ").Value);
        }
    }

    [Fact]
    public void WithNoFingerOnTheReaderTheLoginFsmTakesItsFailurePath()
    {
        using (var log = new LogCapture())
        {
            // Stop sits in the finally block so that the scripted screens end even if a frame
            // throws.
            Host.Screens.Start(new[] { "0 Finger none" });
            try { EngineLoop.Run(0.1f, Host.Program.FrameStep); }
            finally { Host.Screens.Stop(); }
            Assert.True(log.Has("Fingerprint Reading Failed"));
            Assert.True(log.Has("FSM 'Login': state 'Identification Failed'"));
        }
    }
}
