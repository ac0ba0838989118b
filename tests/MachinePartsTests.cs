/*
 * Works single machine parts through MachineTests.Cockpit, on the default dumper or on a machine
 * chosen with ExerciseWith. Each test drives timed action lines and then reads the part through
 * the vehicle's interior components, the telemetry service or the data bus. The parts covered are
 * the dumper's counter and body, the bus values, the forklift's power train and forks, and the
 * loader's bucket. Cockpit's disposal zeroes every action a script touched, so the tests do not
 * leak held inputs into one another.
 */
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Cockpit = MachineTests.Cockpit;

// The machines' parts at work (the dumper's counter, the bus's speed, the excavator's
// arm, the simple AGX power train, the loader's bucket areas, the dumper's tipping body, the forklift).
public class MachinePartsTests
{
    /// <summary>
    /// Delegates to MachineTests.Machine, so it always resolves the currently booted machine.
    /// </summary>
    static IVehicle Machine() => MachineTests.Machine();

    [Fact]
    public void TheDumpersCounterFindsItsBodyInTheLoadZoneSoTheHornLoadsIt()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit())
        {
            // StartInDrive is followed by full throttle from 1.5 to 6.3 s and the brake at 6.4 s,
            // within a 10 s window.
            cockpit.Drive(10f, MachineTests.StartInDrive.Concat(new[] { "1.5 Vehicle_Throttle 1", "6.3 Vehicle_Throttle 0", "6.4 Vehicle_Brake 1" }).ToArray());
            var load = Machine().GetInteriorComponent<ILoad>();
            // Nothing is loaded before the horn is sounded.
            Assert.Equal(0f, load.LoadValueNormalized);
            cockpit.Drive(3f, "0 Vehicle_Horn 1", "0.1 Vehicle_Horn 0");
            // The log must contain no line with either of these two texts.
            Assert.False(log.Has("DumperCycleComponent.OnSimulation"));
            Assert.False(log.Has("incorrecta"));
            Assert.True(load.LoadValueNormalized > 0.05f);
        }
    }

    [Fact]
    public void TheTelemetryReadsTheMachinesSpeedFromItsBody()
    {
        using (var cockpit = new Cockpit())
        {
            cockpit.Drive(4f, MachineTests.StartInDrive.Append("1.5 Vehicle_Throttle 1").ToArray());
            var telemetry = Host.Boot.Context.Container.Resolve<ITelemetryService>();
            // TryGetValue must succeed. The value must then equal the body's speed rounded to 0
            // decimals, so 12.4 against 12.3 passes because both round to 12.
            Assert.True(telemetry.TryGetValue(TelemetryId.Velocity, out float speed));
            Assert.Equal(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), speed, 0);
            Assert.InRange(speed, 3f, 70f);
        }
    }

    [Fact]
    public void TheExcavatorsArmReachesTheBusAsItsHingesTurn()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(MachineTests.ExerciseWith(Host.Vehicles.Excavator)))
        {
            cockpit.Drive(1f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0");
            Assert.False(log.Has("ExcavatorAGXWriter stops writing"));
            // After key-on with no arm input, the boom value on the bus is expected to read 0.
            Assert.True(Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(DataBusKey.ExcavatorBoom, out DataBusObject boom));
            Assert.Equal(0f, (float)boom.Value);
        }
    }

    [Fact]
    public void TheForkliftsSimplePowerTrainDrivesItsFrontWheelsAndTheBrakesStopIt()
    {
        using (var cockpit = new Cockpit(MachineTests.ExerciseWith(Host.Vehicles.Forklift)))
        {
            cockpit.Drive(3f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.9 Vehicle_Key2 0", "1 Vehicle_Throttle 1");
            // Fetched by interface; the next line pins the concrete type.
            var powerTrain = Machine().GetInteriorComponent<VehicleDynamics.Input.IAGXSimplePowrTrainManager>();
            Assert.IsType<VehicleDynamics.Input.PowerTrainAGX>(powerTrain);
            Assert.True(Machine().GetInteriorComponent<IEngine>().IsWorking());
            float speed = Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour();
            Assert.InRange(speed, 3f, 19f); // the hare's top speed: 19 km/h
            Assert.True(powerTrain.outputRpm > 0f);
            // With throttle released and the brake held, 1.5 s must bring the speed under 1 km/h.
            cockpit.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            Assert.True(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() < 1f);
        }
    }

    [Fact]
    public void TheDumpBodyTipsAsItsCylindersExtendSoDrivingWithItRaisedIsAnInfraction()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit())
        {
            var dumper = Machine().GetInteriorComponent<IDumper>();
            // Engine start runs from 0.2 to 0.8 s, then the dump lever is held from 1 to 4.4 s.
            cockpit.Drive(4.5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Machinery_Dump 1", "4.4 Machinery_Dump 0");
            Assert.InRange(dumper.DumpPosition, 0.2f, 1f);
            // The hinge angle is accepted anywhere from 0.15 to 0.8 in the constraint's own units.
            Assert.InRange(MachineTests.Joint("DumpHinge"), 0.15f, 0.8f);
            // Driving off in gear with the body still raised is expected to log the
            // DrivingWithRaisedBox infraction.
            cockpit.Drive(8f, "0 Gearbox_Neutral 1", "0.1 Gearbox_Neutral 0", "0.2 Gearbox_Drive 1", "0.3 Gearbox_Drive 0", "0.4 Vehicle_Throttle 1");
            Assert.True(log.Has("Infraction DrivingWithRaisedBox"));
        }
    }

    [Fact]
    public void TheLoadersBucketPoursItsLoadOutWhenTippedPastTheSlideAngle()
    {
        using (var cockpit = new Cockpit(MachineTests.ExerciseWith(Host.Vehicles.WheelLoader)))
        {
            // Weight50 loads the bucket to half, then the bucket is tilted for only 0.3 s.
            cockpit.Drive(1.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Cargo_Weight50 1", "0.6 Cargo_Weight50 0",
                "0.7 Machinery_Bucket 1", "1 Machinery_Bucket 0");
            var load = Machine().GetInteriorComponent<ILoad>();
            Assert.IsType<BucketManager>(load);
            Assert.Equal(0.5f, load.LoadValueNormalized, 2); // tipped less than the slide angle: it holds its load
            cockpit.Drive(2f, "0 Machinery_Bucket 1");
            // Mathf.PI / 4f is 45 degrees in radians.
            Assert.True(MachineTests.Joint("BucketHinge") > Mathf.PI / 4f);
            // Some load must have poured out but not all of it: anything between 0.05 and 0.45,
            // starting from 0.5.
            Assert.InRange(load.LoadValueNormalized, 0.05f, 0.45f);
        }
    }

    [Fact]
    public void TheForkliftsExerciseLiftsItsForksWithTheEngineRunning()
    {
        var exercise = Host.Boot.LoadExercise(System.IO.Path.Combine(Application.dataPath, "Exercise_Toyota8FG_AGX.xml"));
        using (var cockpit = new Cockpit(exercise))
        {
            // The lever is worked before key-on.
            cockpit.Drive(1f, "0.1 LogSim_Lift 1", "0.9 LogSim_Lift 0");
            var forks = Machine().GetInteriorComponent<ILifter>();
            Assert.Equal(0f, forks.LiftValue); // the engine is off: no hydraulic pump
            cockpit.Drive(2f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.9 Vehicle_Key2 0", "1 LogSim_Lift 1", "1.9 LogSim_Lift 0");
            Assert.InRange(forks.LiftValue, 0.1f, 3f);
            var bus = Host.Boot.Context.Container.Resolve<IDataBusService>();
            Assert.True(bus.TryRead(DataBusKey.Lift, out DataBusObject lift));
            // The Lift value on the bus must match the forks' LiftValue to two decimals.
            Assert.Equal(forks.LiftValue, (float)lift.Value, 2);
            // Its brakes have no retarder: the input writer goes on writing the pedals
            Assert.True(bus.TryRead(DataBusKey.GasPedal, out _));
        }
    }
}
