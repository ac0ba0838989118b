/*
 * Tests that start real exercises with Vehicle Physics Pro machines and check what the trainee's
 * controls do to them. Start boots the exercise file and steps frames until the vehicle service is
 * ready. Each test then feeds timed control scripts through HudTests.Drive and asserts on the main
 * vehicle's interior components. Every test runs its checks inside try, and its finally calls
 * Release, which zeroes the actions it held.
 */
using System.IO;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// The vehicles built on Vehicle Physics Pro, chosen by the exercise and driven as the trainee does.
public class VppTests
{
    /// <summary>
    /// Resolves the service from the booted host's container on each call, so it returns whatever
    /// the current exercise registered.
    /// </summary>
    internal static IVehicleService Vehicles() => Host.Boot.Context.Container.Resolve<IVehicleService>();

    /// <summary>
    /// Must run before any test reads Vehicles().MainVehicle, because it loads the exercise into
    /// the host.
    /// </summary>
    internal static void Start(string exercise)
    {
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, exercise)));
        // Gives up after 600 frames without failing, so a vehicle that never becomes ready
        // surfaces later as a failed assertion.
        for (int i = 0; i < 600 && !Vehicles().IsServiceReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
    }

    /// <summary>
    /// Sets each named Rewired action to 0 for player 0, then steps one frame so the zeroed input
    /// takes effect before the next test.
    /// </summary>
    internal static void Release(params string[] actions)
    {
        foreach (var action in actions)
            Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
        EngineLoop.Frame(Host.Program.FrameStep);
    }

    [Fact]
    public void TheTruckChosenByTheExerciseStartsShiftsUpWithSpeedAndBrakes()
    {
        Start("Exercise_Truck_Scania_R440.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            Assert.IsType<UserVehicleMotor>(truck);
            Assert.IsType<ComponentsMotorVehicle>(truck.Dynamics);
            // In this script the key is turned, neutral and then drive are selected, and full
            // throttle is held to the end of the 5 seconds.
            HudTests.Drive(5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0",
                "1 Gearbox_Neutral 1", "1.1 Gearbox_Neutral 0", "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Throttle 1");
            Assert.True(truck.GetInteriorComponent<IEngine>().IsWorking());
            float speed = truck.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour();
            // The wide range only demands that the truck has clearly moved and not run away.
            Assert.InRange(speed, 10f, 90f);
            Assert.True(truck.GetInteriorComponent<IGearbox>().Gear() > 1);
            HudTests.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            // Braking must take off more than 8 km/h in 1.5 seconds, so a truck at 40 km/h has to
            // end below 32.
            Assert.True(truck.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() < speed - 8f);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Brake", "Vehicle_Throttle");
        }
    }

    [Fact]
    public void TheBackhoeLoadersOperatorWorksTheLoaderFromTheFrontSeatAndTheExcavatorFromTheBack()
    {
        Start("Exercise_JCB_3CX.xml");
        try
        {
            var backhoe = Vehicles().MainVehicle;
            Assert.IsType<BackhoeLoaderVehicle>(backhoe.Dynamics);
            var excavator = backhoe.GetInteriorComponent<IExcavator>();
            var loader = backhoe.GetInteriorComponent<IWheelLoader>();
            // From the front seat the excavator's levers move nothing but the loader's arm
            HudTests.Drive(2.5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Machinery_Boom 1");
            Assert.True(loader.BoomPosition > 0.2f);
            // The excavator's arm must still read 0.5 to three decimals, so the loader lever left
            // it untouched.
            Assert.Equal(0.5f, excavator.ArmPosition, 3);
            // From the back seat the same lever moves the excavator's boom, and the loader's arm stays
            float boom = loader.BoomPosition;
            // Machinery_BackhoeMode moves the operator to the back seat, and the boom lever is
            // then pressed again.
            HudTests.Drive(1.5f, "0 Machinery_Boom 0", "0 Machinery_BackhoeMode 1", "0.2 Machinery_Boom 1");
            Assert.Equal(BackhoeLoader.SeatPositionType.back, backhoe.GetInteriorComponent<IBackhoeLoader>().SeatPosition);
            Assert.True(excavator.BoomPosition > 0.6f);
            // The loader's boom may drift by at most 0.01 from where the front seat left it.
            Assert.InRange(loader.BoomPosition, boom - 0.01f, boom + 0.01f);
        }
        finally
        {
            Release("Vehicle_Key1", "Machinery_Boom", "Machinery_BackhoeMode");
        }
    }

    [Fact]
    public void TheBulldozersBladeAndRipperEachFollowTheirOwnLevers()
    {
        Start("Exercise_CAT_D11.xml");
        try
        {
            var bulldozer = Vehicles().MainVehicle;
            Assert.IsType<BulldozerVehicle>(bulldozer.Dynamics);
            HudTests.Drive(2f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Machinery_BladeLift 1");
            var blade = bulldozer.GetInteriorComponent<IMachineryBlade>();
            var ripper = bulldozer.GetInteriorComponent<IRipper>();
            Assert.True(blade.LiftPosition > 0.2f);
            // Exactly 0 proves that the blade lever did not move the ripper at all.
            Assert.Equal(0f, ripper.LiftPosition);
        }
        finally
        {
            Release("Vehicle_Key1", "Machinery_BladeLift");
        }
    }

    [Fact]
    public void TheForestryTrucksCraneEngineStartsOnlyWithTheKeyHeldLongEnough()
    {
        Start("Exercise_MercedesBenz_Axor_3344_forestal.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            Assert.IsType<ComponentsSMKVehicle>(truck.Dynamics);
            var engine = truck.GetInteriorComponent<IEngine>();
            Assert.IsType<EngineCraneComponent>(engine);
            HudTests.Drive(1f, "0.2 Vehicle_Key1 1", "0.4 Vehicle_Key2 1", "0.7 Vehicle_Key2 0");
            // In the first script Vehicle_Key2 is held only from 0.4 to 0.7, which is not enough
            // to start the engine.
            Assert.False(engine.IsWorking());
            // This time Vehicle_Key2 is held for 1.8 seconds, which starts the engine.
            HudTests.Drive(2f, "0 Vehicle_Key2 1", "1.8 Vehicle_Key2 0");
            Assert.True(engine.IsWorking());
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Key2");
        }
    }
}
