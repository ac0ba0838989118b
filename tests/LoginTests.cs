using TellaDor;
using UnityEngine;
using Xunit;

// Group 34: the trainee is identified at the login.
public class LoginTests
{
    [Fact]
    public void TheLoginFsmTakesItsErrorPathWhenTheFingerprintCannotBeRead()
    {
        Host.Boot.Start();
        using (var log = new LogCapture())
        {
            GameObject login = Host.Boot.Context.Container.Resolve<FsmFactory>().CreateAndInjectLoginFsm();
            EngineLoop.Run(0.1f, Host.Program.FrameStep);
            Assert.Equal("Identification Failed", login.GetComponent<PlayMakerFSM>().ActiveStateName);
            Assert.True(log.Has("Fingerprint Reading Failed"));
        }
    }
}
