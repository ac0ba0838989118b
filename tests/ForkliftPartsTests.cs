using Xunit;
using static MachineTests;

// The Toyota 8FG's detectors: the engine stopped with the forks raised, no overturn on a clean drive.
public class ForkliftPartsTests
{
    [Fact]
    public void TheEngineStoppedWithTheForksUpFiresItsInfraction()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Forklift)))
        {
            cockpit.Drive(3f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.6 Vehicle_Key2 0", "1 LogSim_Lift 1", "2.5 LogSim_Lift 0");
            // The key is turned off only after the forks went up at 1 s, so the stop happens with
            // the lift already worked.
            cockpit.Drive(1f, "0 Vehicle_Key1 0");
            // The trailing space keeps the second check from matching a longer code that starts
            // with 126.
            Assert.True(log.Has("Infraction 124 (124, Security)"));
            Assert.False(log.Has("Infraction 126 "));
        }
    }
}
