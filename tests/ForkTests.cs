using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;
using static MachineTests;

// The Vehicle Physics Pro lift truck: its fork (ForkController, IFork) lifts from ForkInput, its turtle (LiftTurtleMode)
// lowers the engine, its tines (ForkPalletController) take the pallet (PalletController), and its detectors fire.
public class ForkTests
{
    [Fact]
    public void TheForkLiftsAPalletTheTurtleSlowsTheEngineAndTheDetectorsFire()
    {
        var exercise = ExerciseWith(Host.Vehicles.ForkTruck);
        exercise["SCENARIO"] = "Mine";
        // Traffic intensity 0 spawns no cars around the pallet.
        exercise["TRAFFIC_INTENSITY"] = "0";
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(exercise))
        {
            var fork = Machine().GetInteriorComponent<IFork>();
            var engine = Machine().VehicleBase.GetComponent<VPVehicleController>().engine;
            var pallet = Object.FindObjectOfType<PalletController>().transform;
            // The pallet's resting height, to tell later that it was lifted.
            float floor = pallet.position.y;
            // the fork raised, then driving with it raised
            cockpit.Drive(4f, "0.5 Vehicle_Key1 1", "0.8 Vehicle_Key2 1", "1.1 Vehicle_Key2 0", "1.3 Gearbox_Neutral 1", "1.4 Gearbox_Neutral 0",
                "1.5 Gearbox_Drive 1", "1.6 Gearbox_Drive 0", "1.7 LogSim_Lift 1", "2.7 LogSim_Lift 0", "2.8 Vehicle_Throttle 0.4");
            // Lift held for 1 s gives 0.3, to one decimal.
            Assert.Equal(0.3f, fork.Lift, 1);
            // The trailing space keeps "30" from matching longer codes.
            Assert.Contains(log.Lines, l => l.StartsWith("Infraction 30 "));
            // lowered; the turtle held on the way to the pallet
            cockpit.Drive(3f, "0 LogSim_Lift -1", "1 LogSim_Lift 0", "1 Machinery_TurtleMode 1");
            Assert.Equal(0f, fork.Lift);
            // Turtle mode holds the engine at 1300 rpm, half of the 2600 it returns to when
            // released.
            Assert.Equal(1300f, engine.maxRpm);
            // The brake stops the truck, then the lift raises the tines under the pallet.
            cockpit.Drive(3f, "0 Machinery_TurtleMode 0", "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1", "1 Vehicle_Brake 0", "1 LogSim_Lift 1", "2 LogSim_Lift 0",
                "1 Camera_RearCamera 1", "2 Camera_RearCamera 0");
            // the fork camera's frame on the screen while its button was held
            Assert.Contains("Fork camera on the lift truck's screen: on", log.Lines);
            Assert.Equal(2600f, engine.maxRpm);
            Assert.Contains(log.Lines, l => l.StartsWith("Pallet at") && l.Contains("the tines in"));
            // Risen more than 0.1 above its resting height, so the pallet is carried, with no
            // damaged-load infraction yet.
            Assert.True(pallet.position.y > floor + 0.1f);
            Assert.DoesNotContain(log.Lines, l => l.StartsWith("Infraction DamagedLoad"));
            // on into the rack with the pallet raised
            cockpit.Drive(5f, "0.2 Vehicle_Throttle 0.4");
            Assert.Contains(log.Lines, l => l.StartsWith("Pallet at") && l.Contains("hits Upright"));
            Assert.Contains(log.Lines, l => l.StartsWith("Infraction DamagedLoad"));
        }
    }
}
