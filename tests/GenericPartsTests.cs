/*
 * Loads VPP machine exercises through VppTests.Start, drives them with timed input lines through
 * HudTests.Drive, and checks breakdowns, infraction detectors, driving aids and assistants through
 * the interior components each machine exposes. Most infractions are read from the log line they
 * write, made of a name, a number and a class, and are usually checked absent before the deciding
 * input and present after it. Tests that press inputs name them to Release in a finally block,
 * including inputs already set back to 0, so the release also runs when an assertion fails.
 */
using TellaDor.Vehicles;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehiclePhysics;
using Xunit;
using static VppTests;

// The parts that fit any machine, on the VPP machines of the database.
public class GenericPartsTests
{
    [Fact]
    public void TheInstructorsButtonsBreakTheTrucksTyreSuspensionBatteryAndRotaryLightAndRepairThemAll()
    {
        Start("Exercise_Truck_Scania_R440.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            var physics = truck.VehicleBase;
            // The key is turned first; the six breakdown inputs then fire together in the next
            // half second.
            HudTests.Drive(1f, "0 Vehicle_Key1 1");
            HudTests.Drive(0.5f, "0 Breakdown_Wheel_Puncture 1", "0 Breakdown_Break_Suspension 1", "0 Breakdown_Low_Battery 1",
                "0 Breakdown_Break_RotaryLight 1", "0 Breakdown_Overheating 1", "0 Breakdown_Break_Steer 1");
            // A punctured tyre shrinks wheel 0's radius to 0.39, against 0.52 once repaired.
            Assert.Equal(0.39f, physics.GetWheelRadius(0), 2);
            // The broken steering is published on the data bus as a boolean flag.
            Assert.True(Host.Boot.Context.Container.Resolve<TellaDor.Services.IDataBusService>().TryRead(DataBusKey.SteeringBroken, out var steering) && (bool)steering.Value);
            // A broken suspension sets wheel 0's spring rate to 0.
            Assert.Equal(0f, physics.wheelState[0].wheelCol.springRate);
            Assert.True(truck.GetInteriorComponent<IBattery>().IsEmpty());
            Assert.Contains(truck.Model3D.GetComponentsInChildren<UnityEngine.ParticleSystem>(), p => p.isPlaying && p.name.Contains("OverheatSmoke"));
            // The rotary light is switched on while broken and must stay off.
            HudTests.Drive(0.5f, "0 Lights_RotaryLights 1");
            Assert.False(UnityEngine.Object.FindObjectOfType<VehicleLightsController>().GetLightStatus(VehicleLightsController.LightID.Rotary));
            // FixAll empties the breakdown list, restores the tyre, and lets the rotary light come
            // on because its input is still held at 1.
            HudTests.Drive(0.5f, "0 Breakdown_FixAll 1");
            Assert.Empty(truck.BreakdownController.GetBrokendowns());
            Assert.Equal(0.52f, physics.GetWheelRadius(0), 2);
            Assert.True(UnityEngine.Object.FindObjectOfType<VehicleLightsController>().GetLightStatus(VehicleLightsController.LightID.Rotary));
        }
        finally
        {
            Release("Vehicle_Key1", "Breakdown_Wheel_Puncture", "Breakdown_Break_Suspension", "Breakdown_Low_Battery", "Breakdown_Break_RotaryLight",
                "Breakdown_Overheating", "Breakdown_Break_Steer", "Lights_RotaryLights", "Breakdown_FixAll");
        }
    }

    [Fact]
    public void TheMotorcyclesRearBrakeAndThePickupsTransmissionBreak()
    {
        Start("Exercise_Yamaha_YBR_125.xml");
        var bike = (VPTwoWheelController)Vehicles().MainVehicle.VehicleBase;
        // The rear brake is read from the handbrake torque, saved so the repair can be compared
        // with the exact earlier value.
        float rear = bike.brakes.handbrakeTorque;
        Vehicles().MainVehicle.BreakdownController.Break(Id.RearBrakeFailure);
        // Breaking and repairing act at once, with no frames run.
        Assert.Equal(0f, bike.brakes.handbrakeTorque);
        Vehicles().MainVehicle.BreakdownController.Repair(Id.RearBrakeFailure);
        Assert.Equal(rear, bike.brakes.handbrakeTorque);

        // Start is called again to load a second exercise within the same test.
        Start("Exercise_Pickup_4x4.xml");
        var pickup = Vehicles().MainVehicle;
        pickup.BreakdownController.Break(Id.TransmissionBroken);
        HudTests.Drive(0.3f);
        // A broken transmission forces the automatic gear input to N within 0.3 s of frames.
        Assert.Equal((int)Gearbox.AutomaticGear.N, pickup.VehicleBase.data.Get(Channel.Input, InputData.AutomaticGear));
    }

    [Fact]
    public void ThePickupsOffroadCounterSeesTheDirtPastTheRoadsEndAndScoresIt()
    {
        Start("Exercise_Pickup_4x4.xml");
        try
        {
            var offroad = Vehicles().MainVehicle.GetInteriorComponent<IOffroad>();
            using (var log = new LogCapture())
            {
                HudTests.Drive(4f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.6 Lights_Dipped_Beam_Headlights 1",
                    "0.8 Gearbox_Drive 1", "1 Gearbox_Drive 0", "1.2 Vehicle_Throttle 1");
                // Four seconds in, with full throttle from 1.2 s, the pickup is still on the road.
                Assert.False(offroad.IsOffroad);
                HudTests.Drive(5f);
                // Five more seconds carry it past the road's end, where the counter turns offroad,
                // scores infraction 60, and the rolling sound changes from asphalt to earth.
                Assert.True(offroad.IsOffroad);
                Assert.True(log.Has("Infraction Offroad (60, Security)"));
                Assert.True(log.Has("Sound Rolling_On_Asphalt starts") && log.Has("Sound Rolling_On_Earth starts"));
            }
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Lights_Dipped_Beam_Headlights");
        }
    }

    [Theory]
    [InlineData("Exercise_Pickup_4x4_Icy.xml", "Infraction BrakeOnIcyTrack (62, Security)")]
    [InlineData("Exercise_Pickup_4x4_Storm.xml", "Infraction ExtremeWeatherBrake (61, Security)")]
    public void BrakingHardInBadWeatherIsScoredAndALightTouchIsNot(string exercise, string infraction)
    {
        // Each exercise file gives the weather whose infraction is expected: icy track or storm.
        Start(exercise);
        try
        {
            using (var log = new LogCapture())
            {
                HudTests.Drive(3.5f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.6 Lights_Dipped_Beam_Headlights 1",
                    "0.8 Gearbox_Drive 1", "1 Gearbox_Drive 0", "1.2 Vehicle_Throttle 1", "3 Vehicle_Throttle 0", "3 Vehicle_Brake 0.2");
                Assert.False(log.Has(infraction));
                // Full brake is scored within half a second.
                HudTests.Drive(0.5f, "0 Vehicle_Brake 1");
                Assert.True(log.Has(infraction));
            }
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Brake", "Lights_Dipped_Beam_Headlights");
        }
    }

    // A storm set before the detectors start already lowers the speed limit
    [Fact]
    public void TheExtremeWeatherSpeedLimitTakesTheStormThatTheExerciseStartsIn()
    {
        Start("Exercise_Pickup_4x4_Storm.xml");
        HudTests.Drive(1f);
        // The detector is built by hand after the storm exercise has run a second, then injected
        // and initialised, so Init meets weather that is already set.
        var detector = new UnityEngine.GameObject("ExtremeWeatherSpeedLimit").AddComponent<TellaDor.Services.Infraction.ExtremeWeatherSpeedLimitInfraction>();
        Host.Boot.Context.Container.Inject(detector);
        detector.Init();
        // The private _badweather field is read by reflection; if the field were renamed, GetField
        // would return null and the test would throw instead of failing its assertion.
        Assert.True((bool)typeof(TellaDor.Services.Infraction.ExtremeWeatherSpeedLimitInfraction)
            .GetField("_badweather", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(detector));
    }

    [Fact]
    public void TheRidersStartInGearRevvingInNeutralAndRollingInNeutralAreScored()
    {
        Start("Exercise_Yamaha_YBR_125.xml");
        try
        {
            using (var log = new LogCapture())
            {
                // Shifting up with the clutch down before turning the key makes the start one with
                // a gear engaged.
                HudTests.Drive(1f, "0 Vehicle_Clutch 1", "0.1 Gearbox_GearShiftUp 1", "0.2 Gearbox_GearShiftUp 0", "0.3 Vehicle_Key1 1",
                    "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0");
                Assert.True(log.Has("Infraction EngineStartWithActivatedTransmission (63, Security)"));
                // No free acceleration is logged at this point, because the throttle has not been
                // touched.
                Assert.False(log.Has("Infraction FreeAcceleration"));
                // Back to neutral with the clutch released, half throttle from 0.4 s is scored as
                // free acceleration.
                HudTests.Drive(1f, "0 Gearbox_GearShiftDown 1", "0.1 Gearbox_GearShiftDown 0", "0.2 Vehicle_Clutch 0", "0.4 Vehicle_Throttle 0.5");
                Assert.True(log.Has("Infraction FreeAcceleration (64, Efficiency)"));
                // In gear with full throttle until 3 s, then clutch in, shift down to neutral and
                // clutch out while still moving, which is scored as driving in neutral.
                HudTests.Drive(5f, "0 Vehicle_Clutch 1", "0.1 Gearbox_GearShiftUp 1", "0.2 Gearbox_GearShiftUp 0", "0.4 Vehicle_Clutch 0",
                    "0.4 Vehicle_Throttle 1", "3 Vehicle_Throttle 0", "3 Vehicle_Clutch 1", "3.1 Gearbox_GearShiftDown 1", "3.2 Gearbox_GearShiftDown 0", "3.3 Vehicle_Clutch 0");
                Assert.True(log.Has("Infraction NeutralGearDriving (65, Security)"));
            }
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Clutch");
        }
    }

    [Fact]
    public void TheBackhoesExcavatorStartsStraightBackAndSwingsEitherWay()
    {
        Start("Exercise_JCB_3CX.xml");
        try
        {
            var excavator = Vehicles().MainVehicle.GetInteriorComponent<IExcavator>();
            // Backhoe mode starts the swing at 0.5, the middle of its range, and a negative swing
            // input moves it below that.
            HudTests.Drive(1.5f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.6 Machinery_BackhoeMode 1");
            Assert.Equal(0.5f, excavator.SwingPosition, 2);
            HudTests.Drive(1f, "0 Machinery_Swing -1", "0 Cargo_Weight50 1");
            Assert.True(excavator.SwingPosition < 0.5f);
            // the instructor's weight loads its bucket; its rotary light rides on the cab's beacon
            Assert.True(Vehicles().MainVehicle.GetInteriorComponent<ICargo>().LoadWeight > 0f);
            // Passing true finds the light even while it is switched off.
            Assert.NotNull(Vehicles().MainVehicle.Model3D.transform.Find("RotaryBeacon").GetComponentInChildren<UnityEngine.Light>(true));
        }
        finally
        {
            Release("Vehicle_Key1", "Machinery_Swing", "Machinery_BackhoeMode", "Cargo_Weight50");
        }
    }

    [Fact]
    public void TheBackhoesTurtleHoldsItTo25KilometresPerHour()
    {
        Start("Exercise_JCB_3CX.xml");
        try
        {
            var rigidbody = Vehicles().MainVehicle.GetInteriorComponent<IVehicleRigidbody>();
            using (var log = new LogCapture())
            {
                // Full throttle with the turtle held from 1.2 s runs for eight seconds, long
                // enough to reach its cap.
                HudTests.Drive(8f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.8 Gearbox_Drive 1", "1 Gearbox_Drive 0",
                    "1.2 Vehicle_Throttle 1", "1.2 Machinery_TurtleMode 1");
                // without its rotary beacon
                Assert.True(log.Has("Infraction RotaryLights (66, Security)"));
            }
            // The turtle holds speed between 20 and 25.5 km/h; two seconds after releasing it the
            // speed passes 27.
            Assert.InRange(rigidbody.SpeedInKilometersPerHour(), 20f, 25.5f);
            HudTests.Drive(2f, "0 Machinery_TurtleMode 0");
            Assert.True(rigidbody.SpeedInKilometersPerHour() > 27f);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Machinery_TurtleMode");
        }
    }

    [Fact]
    public void TheAgxDumpersTemperaturesRiseToTheirMaximumsAndItsSteeringStopsUntilRepaired()
    {
        // A Cockpit with no exercise given boots the AGX dumper; the using declaration disposes it
        // at the end of the method.
        using var cockpit = new MachineTests.Cockpit();
        var dumper = Vehicles().MainVehicle;
        var engine = dumper.GetComponentInVehicle<IEngineExtended>();
        var steer = dumper.GetComponentInVehicle<ISteer>();
        float normal = engine.engineTemperature;
        dumper.BreakdownController.Break(Id.HighEngineTemperatureAGX);
        dumper.BreakdownController.Break(Id.SteeringBroken);
        // The AGX temperature breakdown jumps the engine straight to its maximum, checked with no
        // frames run.
        Assert.Equal(engine.maxEngineTemperature, engine.engineTemperature);
        Assert.Equal(0f, steer.Effectiveness);
        // RepairAll restores both the saved normal temperature and full steering effectiveness.
        dumper.BreakdownController.RepairAll();
        Assert.Equal(normal, engine.engineTemperature);
        Assert.Equal(1f, steer.Effectiveness);
        // a hand brake failure set up on it leaves its brakes whole until it breaks
        var handBrake = new UserVehicleHandBrakeFailure();
        // Setup only attaches the failure to the dumper; the brakes keep effectiveness 1 until it
        // actually breaks.
        handBrake.Setup(dumper);
        Assert.Equal(1f, dumper.GetInteriorComponent<IVehicleBrakes>().Effectiveness);
    }

    [Fact]
    public void TheGradersLeverOutOfNeutralIsScoredWithoutTheClutchOnly()
    {
        Start("Exercise_CAT_120_Motograder.xml");
        try
        {
            using (var log = new LogCapture())
            {
                // With the clutch down from 0.8 s, moving the lever to drive and back to neutral
                // is not scored.
                HudTests.Drive(1.5f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.8 Vehicle_Clutch 1",
                    "1 Gearbox_Drive 1", "1.1 Gearbox_Drive 0", "1.3 Gearbox_Neutral 1", "1.4 Gearbox_Neutral 0");
                Assert.False(log.Has("Infraction UnsafeGearShift"));
                // With the clutch released, the same move to drive is scored as an unsafe gear
                // shift.
                HudTests.Drive(0.5f, "0 Vehicle_Clutch 0", "0.2 Gearbox_Drive 1", "0.3 Gearbox_Drive 0");
                Assert.True(log.Has("Infraction UnsafeGearShift (67, Security)"));
            }
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Clutch");
        }
    }

    [Fact]
    public void TheTrucksCruiseControlHoldsItsSpeedOffTheThrottleUntilTheBrake()
    {
        Start("Exercise_Truck_Scania_R440.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            var cruise = truck.GetInteriorComponent<ISpeedControlDevice>();
            var rigidbody = truck.GetInteriorComponent<IVehicleRigidbody>();
            HudTests.Drive(5f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.8 Gearbox_Drive 1", "1 Gearbox_Drive 0",
                "1.2 Vehicle_Throttle 1", "3 Multifunction_Lever_Lever_Up 1", "3.1 Multifunction_Lever_Lever_Up 0");
            Assert.False(cruise.IsActive);
            // The button, then lever up, then releasing the throttle engage cruise control.
            HudTests.Drive(4f, "0 Multifunction_Lever_Lever_Button 1", "0.1 Multifunction_Lever_Lever_Button 0", "0.5 Multifunction_Lever_Lever_Up 1",
                "0.6 Multifunction_Lever_Lever_Up 0", "0.7 Vehicle_Throttle 0");
            Assert.True(cruise.IsCruiseControlActive);
            // The speed must stay within 3 km/h below to 1 km/h above the target.
            Assert.InRange(rigidbody.SpeedInKilometersPerHour(), cruise.TargetSpeedInKmH - 3f, cruise.TargetSpeedInKmH + 1f);
            // Half brake drops cruise control back to Preselected; the ABS input is pressed at the
            // same moment.
            HudTests.Drive(0.5f, "0 Vehicle_Brake 0.5", "0 Special_Systems_ABS 1");
            Assert.Equal(SpeedControlDevice.Status.Preselected, cruise.CurrentStatus);
            // the ABS switched off
            Assert.False(truck.GetInteriorComponent<IAids>().IsAbsActive);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Brake", "Special_Systems_ABS");
        }
    }

    [Fact]
    public void TheTrucksBrakeAssistantWarnsOfTheTruckParkedAheadAndBrakesToAStopShortOfIt()
    {
        Start("Exercise_Truck_Scania_R440_BrakeAssistant.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            // The half second lets the machine finish loading before the assistant is looked up
            // and its mode event subscribed.
            HudTests.Drive(0.5f);
            var assistant = truck.GetInteriorComponent<IBrakeAssistantDevice>();
            var modes = new System.Collections.Generic.List<BrakeAssistantDevice.Mode>();
            assistant.OnBrakeAssitantMode += modes.Add;
            // the throttle held towards it: orange, then red, which brakes
            HudTests.Drive(10.5f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.8 Gearbox_Drive 1", "1 Gearbox_Drive 0",
                "1.2 Vehicle_Throttle 1", "7.5 Vehicle_Throttle 0");
            // After the throttle is released at 7.5 s the assistant is still on, has signalled
            // orange before red, and the truck stands still.
            Assert.Equal(BrakeAssistantDevice.Status.On, assistant.CurrentState);
            Assert.True(modes.IndexOf(BrakeAssistantDevice.Mode.ORANGE) < modes.IndexOf(BrakeAssistantDevice.Mode.RED));
            Assert.Equal(0f, truck.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), 0);
            // The truck stops between 60 and 72 along z.
            Assert.InRange(truck.VehicleBase.transform.position.z, 60f, 72f);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle");
        }
    }

    [Fact]
    public void TheTruckDrivenIntoTheTruckParkedAheadScoresACollision()
    {
        using (var log = new LogCapture())
        {
            Start("Exercise_Truck_Scania_R440_Collision.xml");
            try
            {
                // The drive's input lines come from a text file read through CraneTests.Lines.
                var lines = CraneTests.Lines("Collision.txt");
                HudTests.Drive(6f, lines);
                // The first six seconds of that drive score no collision; six more seconds of
                // frames bring the contact, scored as infraction 32.
                Assert.False(log.Has("Infraction Collision"));
                HudTests.Drive(6f);
                Assert.True(log.Has("Infraction Collision (32, Security)"));
            }
            finally
            {
                Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Brake");
            }
        }
    }

    [Fact]
    public void TheTrucksPreselectedGearGoesInOnlyWithTheClutchDown()
    {
        Start("Exercise_Truck_Scania_R440.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            var gearbox = truck.GetInteriorComponent<IGearbox>();
            var preselector = truck.GetInteriorComponent<IGearPreselector>();
            // Switching to manual and two sequential gear-ups preselect gear 2 while the gearbox
            // stays at 0.
            HudTests.Drive(1.5f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.8 Gearbox_AutoManual 1", "0.9 Gearbox_AutoManual 0",
                "1.1 Gearbox_SecuencialGearUp 1", "1.2 Gearbox_SecuencialGearUp 0", "1.3 Gearbox_SecuencialGearUp 1", "1.4 Gearbox_SecuencialGearUp 0");
            Assert.Equal(2, preselector.PreselectedGear);
            Assert.Equal(0, gearbox.Gear());
            // With the clutch down, the gear-enable input engages the preselected gear and clears
            // the preselection.
            HudTests.Drive(0.5f, "0 Vehicle_Clutch 1", "0.1 Gearbox_GearEnabled 1", "0.2 Gearbox_GearEnabled 0");
            Assert.Equal(2, gearbox.Gear());
            Assert.False(preselector.HasPreselectedGear);
            // a gear input with neither a preselector nor an automatic shift leaves the gearbox alone
            var input = new VehicleDynamics.Input.GearInput { hasManualPreselectorShift = false, hasAutomaticGearShift = false,
                gearStick = new System.Collections.Generic.List<VehicleDynamics.Input.BaseInputModule.SeveralInputToValue>() };
            Host.Boot.Context.Container.Inject(input);
            input.Init(truck.Dynamics, Host.Boot.Context.Container.Resolve<TellaDor.Services.IInputService>());
            input.Update();
            input.Dispose();
            // The gearbox stays in gear 2 after that update.
            Assert.Equal(2, gearbox.Gear());
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Clutch");
        }
    }

    [Fact]
    public void TheMiningTrucksEngineRunningWithoutItsHeadlightsIsScored()
    {
        Start("Exercise_Caterpillar_798AC.xml");
        try
        {
            using (var log = new LogCapture())
            {
                // The headlights go on together with the key, before the engine starts, so no
                // infraction is logged.
                HudTests.Drive(3f, "0 Vehicle_Key1 1", "0 Lights_Dipped_Beam_Headlights 1", "0.3 Vehicle_Key2 1", "0.6 Vehicle_Key2 0");
                Assert.False(log.Has("Infraction NoLightsWhileEngineOn"));
                // Switching the headlights off with the engine running is scored within two
                // seconds as infraction 68.
                HudTests.Drive(2f, "0 Lights_Dipped_Beam_Headlights 0");
                Assert.True(log.Has("Infraction NoLightsWhileEngineOn (68, Security)"));
            }
        }
        finally
        {
            Release("Vehicle_Key1", "Lights_Dipped_Beam_Headlights");
        }
    }
}
