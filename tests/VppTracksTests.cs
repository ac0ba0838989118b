/*
 * Drives one tracked excavator through a single scripted run, using Start and Vehicles from
 * VppTests. Its checks read speed, track rpm and heading from the VPP tracked controller, and they
 * look for infractions in the log that LogCapture collects.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Xunit;
using static VppTests;

// The VPP tracked excavator: its two track levers drive and turn it, the hare and the turtle set the tracks' rpm, the
// tracks' tension stops them, and driving with the stick out or the cab swung is an infraction, a clean drive none.
public class VppTracksTests
{
    [Fact]
    public void TheTracksDriveTurnSlowInTurtleStopOnTensionAndDrivingOutOfTransportPoseIsAnInfraction()
    {
        Start("Exercise_Hitachi_EX1200.xml");
        try
        {
            var machine = Vehicles().MainVehicle;
            // Casts the vehicle base to the VPP hydraulic tracked controller to read speed,
            // maxTrackRpm and heading.
            var body = (VPHydraulicTrackedVehicleController)machine.VehicleBase;
            var tracks = machine.GetInteriorComponent<ITracks>();
            using (var log = new LogCapture())
            {
                HudTests.Drive(5f, "0.2 Vehicle_Key1 1", "0.4 Vehicle_Key2 1", "0.7 Vehicle_Key2 0", "1 Machinery_LeftTrack 1", "1 Machinery_RightTrack 1");
                float hare = body.speed;
                Assert.InRange(hare, 0.3f, 1f);
                // The left track lever must also be published on the data bus as a pedal value of
                // exactly 1.
                Assert.True(Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(DataBusKey.LeftTrackPedal, out var pedal) && (float)pedal.Value == 1f);
                HudTests.Drive(2f, "0 Machinery_TurtleMode 1");
                Assert.Equal(7f, body.maxTrackRpm);
                // Turtle mode must roughly halve the speed, so a hare speed of 0.8 must fall
                // between 0.32 and 0.48.
                Assert.InRange(body.speed, hare * 0.4f, hare * 0.6f);
                HudTests.Drive(2f, "0 Machinery_TurtleMode 0", "0 Machinery_RightTrack -1");
                // Reversing only the right track spins the machine, which must end facing between
                // 20 and 60 degrees.
                Assert.InRange(body.transform.eulerAngles.y, 20f, 60f);
                HudTests.Drive(3f, "0 Machinery_RightTrack 0", "0 Machinery_LeftTrack 0", "0.5 Breakdown_HighTracksTension 1", "0.7 Breakdown_HighTracksTension 0",
                    "1 Machinery_LeftTrack 1", "1 Machinery_RightTrack 1");
                Assert.True(tracks.IsBlocked);
                Assert.Equal(0f, body.speed, 2);
                // No infraction has been logged yet, because the machine was driven in transport
                // pose.
                Assert.False(log.Has("Infraction 42") || log.Has("Infraction 43"));
                // Toggling the tension breakdown again frees the tracks, and the stick is then
                // pushed out before driving.
                HudTests.Drive(3f, "0 Breakdown_HighTracksTension 1", "0.2 Breakdown_HighTracksTension 0", "0.5 Machinery_Stick -1", "1 Machinery_Stick 0");
                Assert.True(body.speed > 0.3f);
                Assert.True(log.Has("Infraction 42 (42, Security)"));
                // The 18 seconds give the swing time to register as infraction 43 once the stick
                // is back.
                HudTests.Drive(18f, "0 Machinery_Stick 1", "0.5 Machinery_Stick 0", "0.5 Machinery_Swing 1", "1.5 Machinery_Swing 0");
                Assert.True(log.Has("Infraction 43 (43, Security)"));
            }
        }
        finally
        {
            Release("Vehicle_Key1", "Machinery_LeftTrack", "Machinery_RightTrack", "Machinery_TurtleMode", "Machinery_Stick", "Machinery_Swing");
        }
    }
}
