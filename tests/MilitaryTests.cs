/*
 * Drives the LMV and RG31 exercises through timed Cockpit inputs and checks ignition,
 * differential-lock and engine components fetched from the machine before driving. Each test shows
 * an input held with no effect until its precondition is met: power before the key or start, a
 * standstill before the lock.
 */
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The military LMV (and RG31): its dashboard waits for the TGC master; a differential lock asked at speed
// engages only once the vehicle stops.
public class MilitaryTests
{
    [Fact]
    public void TheDashboardWaitsForTheMasterAndTheLockForAStop()
    {
        var exercise = ExerciseWith(Host.Vehicles.Lmv);
        exercise["SCENARIO"] = "Mine";
        using (var cockpit = new Cockpit(exercise))
        {
            var ignition = Machine().GetInteriorComponent<MilitaryLMVIgnitionControllerComponent>();
            var locks = Machine().GetInteriorComponent<IDifferentialLock>();
            cockpit.Drive(0.5f, "0 Vehicle_DashboardSwitch 1");
            Assert.False(ignition.KeyActive);
            // The forward lock is asked at 3.5 s while the 0.6 throttle has the vehicle moving, so
            // it is held as input but not yet engaged.
            cockpit.Drive(4f, "0 Vehicle_PowerSwith 1", "0.7 Vehicle_Ignition 1", "1 Vehicle_Ignition 0",
                "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Throttle 0.6", "3.5 Special_Systems_DiffLockForward 1");
            Assert.True(ignition.KeyActive);
            Assert.True(locks.ForwardLockInput);
            Assert.False(locks.FrontLockEngaged);
            // Throttle off and brake on for four seconds bring the vehicle to a stop, the point at
            // which the requested front lock is expected to engage.
            cockpit.Drive(4f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            Assert.True(locks.FrontLockEngaged);
        }
    }

    [Theory]
    [InlineData(Host.Vehicles.Lmv, "Vehicle_PowerSwith")]
    [InlineData(Host.Vehicles.Rg31, "Vehicle_BatteryUp")]
    public void TheStartWaitsForThePower(string machine, string power)
    {
        using (var cockpit = new Cockpit(ExerciseWith(machine)))
        {
            var engine = Machine().GetInteriorComponent<IEngine>();
            cockpit.Drive(1.5f, "0 Vehicle_DashboardSwitch 1", "0.3 Vehicle_Ignition 1", "0.8 Vehicle_Ignition 0");
            Assert.False(engine.IsWorking());
            // The same ignition pulse as above, now after the power input named by the data row;
            // only this one may start the engine.
            cockpit.Drive(1.5f, "0 " + power + " 1", "0.3 Vehicle_Ignition 1", "0.8 Vehicle_Ignition 0");
            Assert.True(engine.IsWorking());
        }
    }
}
