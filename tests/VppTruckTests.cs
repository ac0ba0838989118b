/*
 * Tests that start Vehicle Physics Pro exercises through VppTests' Start and drive them with
 * HudTests.Drive. They then check the vehicle's dynamics types, its speed, its recorded and
 * replayed position, and its cargo. The driving tests release the inputs they press in a finally
 * block, whether or not the assertions pass.
 */
using System.IO;
using TellaDor.Services;
using TellaDor.Services.Registry;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Xunit;
using static VppTests;

// The other Vehicle Physics Pro vehicles, chosen by the exercise and driven as the trainee does.
public class VppTruckTests
{
    [Fact]
    public void TheDieselElectricMiningTruckLeavesParkOnTheBrakeDrivesOnItsMotorsAndBrakes()
    {
        Start("Exercise_Caterpillar_798AC.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            Assert.IsType<DieselElectricConfigurableMotorVehicle>(truck.Dynamics);
            Assert.IsType<VPDieselElectricController2>(truck.VehicleBase);
            Assert.True(truck.Dynamics.MaxSpeedInKilometersPerHour() > 0f);
            // The key and starter are pulsed, and the brake is held while drive is selected. The
            // brake is let go at 1.5 s and full throttle follows at 1.6 s, so by 4.5 s the speed
            // must be between 8 and 64 km/h.
            HudTests.Drive(4.5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Vehicle_Brake 1",
                "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Brake 0", "1.6 Vehicle_Throttle 1");
            Assert.True(truck.GetInteriorComponent<IEngine>().IsWorking());
            float speed = truck.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour();
            Assert.InRange(speed, 8f, 64f);
            HudTests.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            // 1.5 s on the brake must take off more than 5 km/h.
            Assert.True(truck.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() < speed - 5f);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Brake", "Vehicle_Throttle");
        }
    }

    [Fact]
    public void TheTrucksPhysicsIsRecordedAndPlayedBackWhereItDrove()
    {
        Start("Exercise_Truck_Scania_R440.xml");
        var physics = Vehicles().MainVehicle.VehicleBase.transform;
        int id = physics.GetComponent<RegistrableIdentity>().InstanceID;
        using (var log = new LogCapture())
        {
            // The physics body is moved directly by 0.1 m per frame, ending at z = 6 after 60
            // frames.
            for (int frame = 1; frame <= 60; frame++)
            {
                physics.position = new Vector3(0, 0, frame * 0.1f);
                EngineLoop.Frame(Host.Program.FrameStep);
            }
            Vector3 recorded = physics.position;
            // Quitting ends the recording, and the log then shows the transform was written.
            Host.Boot.Quit();
            Assert.True(log.Has("Vehicles/Truck_Scania_R440/Physics(Clone): TRANSFORM wrote"));
            Assert.False(log.Has("Physics(Clone)] doesn't contains a ReplayIdentity"));
            try
            {
                Host.Replay.Play(Path.Combine(Application.dataPath, "Replay.xml"));
                // One second lets the replay start, and the second run plays it to its last
                // recorded time. The object with the same instance id must then be within 0.1 m of
                // the recorded position.
                EngineLoop.Run(1f, Host.Program.FrameStep);
                var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
                EngineLoop.Run(replay.LastReplayTime, Host.Program.FrameStep);
                Assert.True(Vector3.Distance(recorded, replay.GetReplayObjectById(id).transform.position) < 0.1f);
            }
            finally { Host.Replay.Stop(); }
        }
    }

    // The trucks' loads that the instructor's weight buttons set: the Scania's tank (LiquidCargo) fills to 75 % and a
    // quarter more twice stops at its 20 t; the road train's gravel (ParticlesCargo) to half its 15 t
    [Theory]
    [InlineData("Exercise_Truck_Scania_R440.xml", "Tanker.txt", Cargo.Type.Liquid, 20000f)]
    [InlineData("Exercise_RoadTrain.xml", "RoadTrain.txt", Cargo.Type.PhysicParticles, 7500f)]
    public void ATrucksCargoTakesTheWeightButtonsUpToItsPayload(string exercise, string input, Cargo.Type type, float kg)
    {
        Start(exercise);
        try
        {
            // The trainee's input comes from the named file, read by CraneTests.Lines.
            HudTests.Drive(8f, CraneTests.Lines(input));
            var cargo = (CargoComponent)Vehicles().MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
            Assert.Equal(type, cargo.Type);
            // The load must match the expected kilograms within 1 kg.
            Assert.Equal(kg, cargo.LoadWeight, 1f);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Wheel");
        }
    }
}
