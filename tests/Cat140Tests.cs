/*
 * Starts a cockpit on the grader exercise and checks in the log that the PI_140 display is built
 * from its HDES counterpart and that the display shows km/h.
 */
using Xunit;
using static MachineTests;

// The motor grader's PI_140 panels on the database's grader screen.
public class Cat140Tests
{
    [Fact]
    public void TheGraderScreenShowsTheCat140Panels()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Grader)))
        {
            // The engine is started with Key1 on and a pulse on Key2; three seconds gives the
            // display screen time to initialize.
            cockpit.Drive(3f, "0.1 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.6 Vehicle_Key2 0");
            Assert.True(log.Has("HCOM_PI_140_DisplayScreen initialized from HDES_PI_140_DisplayScreen"));
            Assert.True(log.Has("DisplayScreen speedText 'km/h'"));
        }
    }
}
