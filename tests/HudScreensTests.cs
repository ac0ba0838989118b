using System.Linq;
using Xunit;

// Group 37: each machine of the database shows its own screen, whose panels follow the machine's drive.
public class HudScreensTests
{
    const string Start = "0 Vehicle_Key1 1;0.3 Vehicle_Key2 1;0.6 Vehicle_Key2 0;";

    [Theory]
    [InlineData("CAT_775G", Start + "0.8 Gearbox_Neutral 1;0.9 Gearbox_Neutral 0;1 Gearbox_Drive 1;1.1 Gearbox_Drive 0;1.3 Vehicle_Throttle 1", @"MainValues sessionTime '[^']+' speed '[1-9]\d*kmh'")]
    [InlineData("Toyota8FG_AGX", Start + "1 LogSim_Lift 1", @"ForkInfo LiftText '[1-9]")]
    public void EachMachinesScreenFollowsItsDrive(string machine, string input, string shown)
    {
        var exercise = Host.Boot.LoadExercise();
        exercise["VEHICLE_TYPE"] = machine;
        using (var log = new LogCapture())
        {
            Host.Boot.Start(exercise);
            HudTests.Drive(2f);
            Assert.True(log.Has("HUD Screen " + Host.Hud.Screen(machine)));
            Assert.DoesNotMatch(shown, log.Lines.Last(l => l.StartsWith("HUD at")));
            HudTests.Drive(4f, input.Split(';'));
            Assert.Matches(shown, log.Lines.Last(l => l.StartsWith("HUD at")));
        }
    }
}
