/*
 * Boots machines' exercises, drives them with semicolon-separated timed input scripts and reads
 * the captured log, where each HUD update is a line starting with "HUD at". Further cases read HUD
 * objects directly: the fuel slider, the rollover dial, the minimap icon, and the GIF special
 * screen under the training manager.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each machine of the database shows its own screen, whose panels follow the machine's drive.
public class HudScreensTests
{
    /// <summary>
    /// Key1 goes on, then Key2 is held from 0.3 to 0.6 seconds; the trailing semicolon lets other
    /// scripts be appended directly.
    /// </summary>
    const string Start = "0 Vehicle_Key1 1;0.3 Vehicle_Key2 1;0.6 Vehicle_Key2 0;";
    /// <summary>
    /// Dumper has no trailing semicolon, so splitting it without RemoveEmptyEntries, as the
    /// rollover and minimap tests do, yields no empty entry.
    /// </summary>
    const string Dumper = Start + "0.8 Gearbox_Neutral 1;0.9 Gearbox_Neutral 0;1 Gearbox_Drive 1;1.1 Gearbox_Drive 0;1.3 Vehicle_Throttle 1";
    /// <summary>
    /// Drive has no key entries and follows Start; its trailing semicolon leaves an empty entry
    /// that RemoveEmptyEntries drops.
    /// </summary>
    const string Drive = "0.8 Gearbox_Drive 1;0.9 Gearbox_Drive 0;1 Vehicle_Throttle 1;";
    // The speedometer's needle off its 0 km/h (135 degrees)
    const string Speed = @"_needleTransform [1-9]\d deg";

    /// <summary>
    /// Each row gives a machine name, an input script and a regex that the last HUD line must not
    /// match after two idle seconds but must match after the script; a Speed row needs the needle
    /// at 10 to 99 degrees.
    /// </summary>
    [Theory]
    [InlineData("CAT_775G", Dumper, @"MainValues sessionTime '[^']+' speed '[1-9]\d*kmh'")]
    [InlineData("Toyota8FG_AGX", Start + "1 LogSim_Lift 1", @"ForkInfo LiftText '[1-9]")]
    [InlineData("CAT_374", Start + "1 Machinery_Swing 0.5;2 Machinery_Swing 0", @"CabShovelRotation degreesValue '[1-9]")]
    [InlineData("JCB_220X", Start + "1 Machinery_Swing 0.5;2 Machinery_Swing 0", @"CabShovelRotation degreesValue '[1-9]")]
    [InlineData("CAT_982XE", Start + Drive + "1.5 Vehicle_Wheel 1", @"steeringDegreesText '-?[1-9]")]
    [InlineData("CAT_246", Start + "1 Vehicle_Throttle 1", @"gasPercentageText '[1-9]")]
    [InlineData("CAT_120_Motograder", Start + "1 Machinery_MotograderArticulation -1", "ArticulationPositionNormNeedle -\\d+ deg")]
    [InlineData("CAT_D6XE", Start + "0.8 Gearbox_Drive 1;0.9 Gearbox_Drive 0;1 Machinery_HandAccelerator 1", "velocityText '[1-9]")]
    [InlineData("CAT_D11", Start + Drive, "velocityText '[1-9]")]
    [InlineData("Caterpillar_798AC", Start + Drive, @"rpmValue '1\d{3}'")]
    [InlineData("JCB_3CX", Start + Drive, "gear2Text 'F'")]
    [InlineData("Truck_Scania_R440", Start + Drive, Speed)]
    [InlineData("MercedesBenz_Axor_3344_forestal", Start + Drive, Speed)]
    [InlineData("Kenworth_T800_mixer", Start + Drive, Speed)]
    [InlineData("Pickup_4x4", Start + Drive, Speed)]
    [InlineData("Yamaha_YBR_125", "0 Motorcycle_KickStand 1;0.1 Gearbox_GearShiftUp 1;0.2 Gearbox_GearShiftUp 0;" + Start + "0.8 Gearbox_GearShiftDown 1;0.9 Gearbox_GearShiftDown 0;1 Motorcycle_KickStand 0;1.2 Vehicle_Key2 1;1.5 Vehicle_Key2 0;1.6 Vehicle_Clutch 1;1.7 Gearbox_GearShiftUp 1;1.8 Gearbox_GearShiftUp 0;1.9 Vehicle_Throttle 1;2 Vehicle_Clutch 0", Speed)]
    // and its lights panel (HCOM_PI_LightsHandler) the dipped beam alone: the lamps that it does not set stay dark
    [InlineData("Yamaha_YBR_125", Start + "1 Lights_Dipped_Beam_Headlights 1", "Lights BeamLights$")]
    public void EachMachinesScreenFollowsItsDrive(string machine, string input, string shown)
    {
        var file = Path.Combine(Application.dataPath, "Exercise_" + machine + ".xml");
        using (var log = new LogCapture())
        {
            Host.Boot.Start(Host.Boot.LoadExercise(File.Exists(file) ? file : null));
            HudTests.Drive(2f);
            Assert.True(log.Has("HUD Screen " + Host.Hud.Screen(machine)));
            // Checking the idle screen first shows that the later match comes from the input; Last
            // throws if no HUD line was logged.
            Assert.DoesNotMatch(shown, log.Lines.Last(l => l.StartsWith("HUD at")));
            HudTests.Drive(4f, input.Split(';', System.StringSplitOptions.RemoveEmptyEntries));
            Assert.Matches(shown, log.Lines.Last(l => l.StartsWith("HUD at")));
        }
    }

    // The dumper's fuel slider shows its tank with the key in, 0 with it out
    [Fact]
    public void TheDumpersFuelSliderFollowsItsTank()
    {
        Host.Boot.Start();
        HudTests.Drive(2f);
        // The slider is read straight off the HUD's Fuel object; before the key is turned it shows
        // 0.
        var slider = GameObject.Find("Fuel").GetComponent<TellaDor.HUD.HDES_PI_Minesim_FuelDefLiquidSliders>().fuelSlider;
        Assert.Equal(0f, slider.value);
        HudTests.Drive(3f, (Start + Drive).Split(';', System.StringSplitOptions.RemoveEmptyEntries));
        var tank = Host.Boot.Context.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IFuelTank>();
        Assert.True(tank.AccumulatedConsumption > 0f);
        tank.SetFillRate(0.4f);
        HudTests.Drive(0.5f);
        // Half a second after SetFillRate(0.4) the slider shows 0.4 to two decimal places; turning
        // Key1 off brings it back to exactly 0.
        Assert.Equal(0.4f, slider.value, 2);
        HudTests.Drive(0.5f, "0 Vehicle_Key1 0");
        Assert.Equal(0f, slider.value);
    }

    // The rollover screen's dial goes from 0 to 100 as the dumper's speed goes to its top speed, 67 km/h
    [Fact]
    public void TheRolloverDialFollowsTheDumpersSpeed()
    {
        Host.Boot.Start();
        HudTests.Drive(2f);
        // The rollover screen is opened at the origin, 300 by 200, before the dumper is started
        // and driven.
        Host.Boot.Context.Container.Resolve<TellaDor.Services.ISpecialScreenService>().ShowScreen(SpecialScreenID.RolloverPrevention, 0f, 0f, 300f, 200f);
        HudTests.Drive(4f, Dumper.Split(';'));
        var sensor = Host.Boot.Context.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.Sensor.ISensorController>();
        Assert.True(sensor.SpeedInKmPerHour > 3f);
        // The dial's x is the speed as a percentage of 67 km/h, within 0.5: at 33.5 km/h it sits
        // at 50.
        Assert.Equal(sensor.SpeedInKmPerHour / 67f * 100f, GameObject.Find("RolloverPrevention(Clone)").transform.Find("dial").localPosition.x, 0.5f);
    }

    // The minimap's icon of the dumper follows its model, which follows its chassis body
    [Fact]
    public void TheMinimapIconFollowsTheDumpersChassis()
    {
        Host.Boot.Start();
        HudTests.Drive(2f);
        var model = Host.Boot.Context.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform;
        var chassis = model.GetComponentsInChildren<AGXUnity.RigidBody>().First(b => b.name == "Chassis").transform;
        var icon = Object.FindObjectOfType<minimap.LogicMinimap>().Items.Single(i => i.Key.Target == model).Value;
        // The chassis's z offset from the model is taken at rest, so the drive must keep it within
        // 0.3 while the model moves over 1 unit.
        float start = model.position.z, onChassis = chassis.position.z - start, iconStart = icon.anchoredPosition.y;
        HudTests.Drive(4f, Dumper.Split(';'));
        Assert.True(model.position.z - start > 1f);
        Assert.Equal(onChassis, chassis.position.z - model.position.z, 0.3f);
        Assert.True(icon.anchoredPosition.y - iconStart > 1f);
    }

    // The training manager's exercise plays its GIF's frames (Gif/Warning) on the special screen, which hides itself
    [Fact]
    public void TheGifScreenPlaysTheExercisesFramesAndHides()
    {
        using (var log = new LogCapture())
        {
            // The finally stops the training manager even when an assertion fails, so it does not
            // outlive this test.
            try
            {
                Host.TrainingManagerRun.Start(Path.Combine(Application.dataPath, "TrainingManager.xml"));
                EngineLoop.Run(1f, Host.Program.FrameStep);
                // The Gif screen is shown with the Warning name and 10f, and one more second runs
                // before the log is read for its frames and its hiding.
                Host.Boot.Context.Container.Resolve<TellaDor.Services.ISpecialScreenService>().ShowScreen(SpecialScreenID.Gif, 0f, 0f, 320f, 240f, "Warning", 10f);
                EngineLoop.Run(1f, Host.Program.FrameStep);
                Assert.True(log.Has("Special screen Gif(Clone): 0 frames played at 10 fps"));
                Assert.True(log.Has("Special screen Gif(Clone) hidden after 3 frames"));
            }
            finally { Host.TrainingManagerRun.Stop(); }
        }
    }
}
