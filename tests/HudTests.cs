/*
 * Tests that boot the host, feed it timed input lines through Drive, and then inspect HUD panels
 * that they find by their scene object names. Drive steps the engine loop frame by frame and
 * applies each input once its time is due. VppTruckTests also uses Drive to drive its trucks.
 * Services and panels are only looked up after Host.Boot.Start, because the container they come
 * from belongs to the booted context.
 */
using System.Globalization;
using System.Linq;
using TellaDor.HUD;
using TellaDor.HUD.Services;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;

// The HUD's framework and GUI service, the machines' instrument panels and their descriptors.
public class HudTests
{
    /// <summary>
    /// Resolves the GUI service from the booted context's container, so it can only be called after
    /// Host.Boot.Start.
    /// </summary>
    static GUIService Gui() => Host.Boot.Context.Container.Resolve<GUIService>();

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, so a wrong name fails here
    /// with a NullReferenceException rather than an assertion.
    /// </summary>
    static T Panel<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    internal static void Drive(float seconds, params string[] lines)
    {
        // Input times are given relative to the call and become absolute here: called at Time.time
        // 5, the line "0.3 Vehicle_Key2 1" becomes "5.3 Vehicle_Key2 1".
        float start = Time.time;
        var input = new Host.InputFile(lines.Select(l =>
        {
            // Each line must be "time action value" with single spaces, and only the first three
            // fields are kept. InvariantCulture keeps the decimal point a period on any locale.
            var p = l.Split(' ');
            return (float.Parse(p[0], CultureInfo.InvariantCulture) + start).ToString(CultureInfo.InvariantCulture) + " " + p[1] + " " + p[2];
        }));
        // Frames run until the given seconds of game time have passed. Input is applied before
        // each step, so an input at time 0 acts on the first frame, and with no lines the loop
        // only advances the scene.
        while (Time.time < start + seconds)
        {
            input.Apply();
            EngineLoop.Frame(Host.Program.FrameStep);
        }
    }

    [Fact]
    public void TheMachinesScreenIsLoadedAndItsPanelsFollowTheDrive()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            // Three idle seconds let the screen load before its panels are looked up.
            Drive(3f);
            Assert.True(log.Has("HCOM_PI_DP_DisplayScreen initialized from HDES_PI_DP_DisplayScreen"));
            Assert.NotNull(Gui().CurrentScreen);
            var rpm = Panel<HDES_PI_RPMSlider>("RPM");
            var gear = Panel<HDES_PI_DP_DriveTrainGear>("DriveTrainGear");
            Assert.Equal(0f, rpm.rpmSlider.value);

            // The key goes in, the starter is held for 0.3 s, neutral and then drive are pulsed,
            // and full throttle is held from 1.3 s. By 3 s the rpm must be between 1000 and 2200.
            Drive(3f, "0 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.6 Vehicle_Key2 0", "0.8 Gearbox_Neutral 1", "0.9 Gearbox_Neutral 0",
                "1 Gearbox_Drive 1", "1.1 Gearbox_Drive 0", "1.3 Vehicle_Throttle 1");
            Assert.InRange(rpm.rpmSlider.value, 1000f, 2200f);
            // The rpm text is the slider value rounded to no decimals.
            Assert.Equal(rpm.rpmSlider.value.ToString("F0"), rpm.rpmValue.text);
            var gearbox = Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            Assert.Equal(gearbox.Gear().ToString(), gear.gearText.text);
            Assert.Equal("100%", Panel<HDES_PI_Minesim_Pedals>("Pedals").gasPercentageText.text);
            // The display screen's descriptor has no clock: the panel goes on without it
            Assert.Null(Panel<HDES_PI_DP_DisplayScreen>("DisplayScreen").hourText);
            Assert.DoesNotContain(log.Lines, l => l.Contains("Exception") && l.Contains("TellaDor.HUD"));
        }
    }

    [Fact]
    public void TheForkliftsScreenShowsItsIndicatorsFromTheBus()
    {
        var exercise = Host.Boot.LoadExercise();
        // The vehicle type is overridden in the loaded exercise before the host starts with it.
        exercise["VEHICLE_TYPE"] = Host.Vehicles.Forklift;
        Host.Boot.Start(exercise);
        Drive(3f);
        Assert.NotNull(Gui().CurrentScreen);
        var parkingBrake = Panel<HDES_JungLSP_Indicators>("Indicators").ParkingBreak;
        // The values that the forklift's ignition and brakes write: the key in, the parking brake pulled and let go
        Drive(0.3f, "0 Vehicle_Key1 1", "0.1 Vehicle_Handbrake 1");
        // An alpha of 1 means the indicator is lit, and 0 means it is hidden.
        Assert.Equal(1f, parkingBrake.color.a);
        Drive(0.1f, "0 Vehicle_Handbrake 0", "0 Vehicle_Key1 0");
        Assert.Equal(0f, parkingBrake.color.a);
    }

    // The haul trucks' panels and the generic rpm slider are the dumper's screen, above; the road vehicles' speedometer
    // is on their screens (HudScreensTests).
    [Fact]
    public void APanelOfEachMachineFamilyShowsTheValuesOfItsMachine()
    {
        Host.Boot.Start();
        Drive(3f, "0 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.6 Vehicle_Key2 0");
        // The builder adds three panels, each a descriptor paired with its component, under the
        // names that Panel later finds.
        Host.Hud.RegisterScreen("HUD/Families", go =>
        {
            Host.Hud.Panel<HDES_PI_Excavator_CabShovelRot, HCOM_PI_Excavator_CabShovelRot>(go, "Excavator");
            Host.Hud.Panel<HDES_LMVBreakdowns, HCOM_PI_LMVBreakdowns>(go, "LMV");
            Host.Hud.Panel<HDES_PI_SCrane_MainValues, HCOM_PI_SCrane_MainValues>(go, "SCrane");
        });
        // The values that those machines' bus writers write
        var bus = Host.Boot.Context.Container.Resolve<IDataBusService>();
        bus.Write(DataBusKey.Swing, -35f);
        bus.Write(DataBusKey.KeyActive, true);
        bus.Write(DataBusKey.NoFuel, true);
        bus.Write(DataBusKey.OilFailure, true);
        bus.Write(DataBusKey.CraneCurrentLoad, 2500f);
        // The bus values are already written, so the panels read them during the following Drive.
        new ProxyScreen(Gui(), new[] { "HUD/Families" }).ShowScreen(null);
        Drive(1f);

        var excavator = Panel<HDES_PI_Excavator_CabShovelRot>("Excavator");
        // A swing of -35 is shown as its magnitude with two decimals, while the pivot turns to
        // -35. DeltaAngle maps a localEulerAngles.z of 325 back to -35.
        Assert.Equal("35.00º", excavator.degreesValue.text);
        Assert.Equal(-35f, Mathf.DeltaAngle(0f, excavator.cabinRotPivot.localEulerAngles.z), 1);
        Assert.Equal(1f, Panel<HDES_LMVBreakdowns>("LMV").FuelFailure.color.a);
        Assert.Equal(1f, Panel<HDES_LMVBreakdowns>("LMV").OilFailure.color.a);
        // A load of 2500 is shown divided by 1000 with two decimals, as "2.50t".
        Assert.Equal("2.50t", Panel<HDES_PI_SCrane_MainValues>("SCrane").loadWeight.text);
    }

    [Fact]
    public void APopupShowsItsTextsAndClosesByItselfOrThroughItsSignal()
    {
        Host.Boot.Start();
        Drive(3f);
        IGUIService gui = Gui();
        using (var log = new LogCapture())
        {
            gui.ShowMessageInPopupForSeconds("Imposible cargar dumper", "El dumper ya se esta cargando", 1f);
            var popup = Object.FindObjectsOfType<HDES_Popup>().Single();
            Assert.Equal("El dumper ya se esta cargando", popup.message.text);
            // The popup lasts 1 s, so after 1.2 s it must be gone.
            Drive(1.2f);
            Assert.Empty(Object.FindObjectsOfType<HDES_Popup>());

            string signal = null;
            var data = ScriptableObject.CreateInstance<PopUpData>();
            data.title = "Locution_0045";
            // The callback records the signal's name, and returning true lets the popup close.
            gui.ShowPopup(data, EDefaultPopupPrefabs.DefaultBlockPopupPrefab.ToString(), s => { signal = s; return true; });
            // The trainee clicks the popup's accept button
            Object.FindObjectsOfType<HDialogButton>().Single(b => b.DialogSignal == DIALOG_SIGNAL.ACCEPT).OnPointerClick(null);
            Drive(0.1f);
            Assert.Equal("ACCEPT", signal);
            Assert.Empty(Object.FindObjectsOfType<HDES_Popup>());

            // A button whose check of the answer fails leaves its popup open
            gui.ShowPopup(data, EDefaultPopupPrefabs.DefaultBlockPopupPrefab.ToString(), null);
            var accept = Object.FindObjectsOfType<HDialogButton>().Single(b => b.DialogSignal == DIALOG_SIGNAL.ACCEPT);
            // The callback is replaced so that it refuses the answer.
            accept.signalCallback = s => false;
            accept.OnPointerClick(null);
            Drive(0.1f);
            Assert.Single(Object.FindObjectsOfType<HDES_Popup>());
            // Closes the popup that the refused answer left open.
            gui.CloseLastPopup();

            // An unknown prefab name opens nothing and logs its name.
            gui.ShowPopup(data, "NoSuchPopup", POPUP_CLOSE_MODE.LAST);
            Assert.True(log.Has("Popup prefab not found: NoSuchPopup"));
        }
    }
}
