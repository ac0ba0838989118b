/*
 * Starts vehicle-database exercises through VppTests' Start, drives each main vehicle with
 * HudTests' timed inputs, and checks both interior components and values published on the data
 * bus. Each test runs in try/finally so Release lets go of its held inputs even when an assertion
 * fails.
 */
using TellaDor.Services;
using VehicleDynamics;
using Xunit;
using static VppTests;

// The mixer truck and the 4x4 pickup of the vehicle database, chosen by the exercise, driven and worked.
public class MixerPickupTests
{
    /// <summary>
    /// Resolves the data bus from the running boot's container on each call; a failed TryRead
    /// yields null, so asserting on an unwritten key compares against null instead of throwing.
    /// </summary>
    static object Bus(DataBusKey key) => Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(key, out DataBusObject data) ? data.Value : null;

    [Fact]
    public void TheMixersDrumTurnsWhileItsSwitchIsHeldAndSlowsToAStopOnceReleased()
    {
        Start("Exercise_Kenworth_T800_mixer.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            var mixer = truck.Dynamics.GetInteriorComponent<IMixer>();
            var drum = truck.GetComponentInVehicle<MixerDescriptor>().mixerObj.transform;
            HudTests.Drive(1f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            // The drum's local z rotation is its turning angle: zero after the engine start means
            // it has not moved yet.
            Assert.Equal(0f, drum.localEulerAngles.z);
            HudTests.Drive(1.5f, "0 Trailer_MixerOn 1");
            Assert.True(mixer.MixerOn);
            Assert.Equal(true, Bus(DataBusKey.MixerOn));
            Assert.InRange(drum.localEulerAngles.z, 100f, 160f);
            // Released, it goes on turning as it slows down, then stands still
            HudTests.Drive(1f, "0 Trailer_MixerOn 0");
            Assert.False(mixer.MixerOn);
            Assert.Equal(false, Bus(DataBusKey.MixerOn));
            // localEulerAngles wraps into 0 to 360 degrees, so the 100 to 160 and 200 to 260
            // ranges are read modulo a full turn.
            Assert.InRange(drum.localEulerAngles.z, 200f, 260f);
            HudTests.Drive(4f);
            // Four seconds let the drum run down; an unchanged angle half a second later shows it
            // stands still.
            float stopped = drum.localEulerAngles.z;
            HudTests.Drive(0.5f);
            Assert.Equal(stopped, drum.localEulerAngles.z);
        }
        finally
        {
            Release("Vehicle_Key1", "Trailer_MixerOn");
        }
    }

    [Fact]
    public void ThePickupDrivesAndItsLeverEngagesTheFourWheelDriveAndTheLowRange()
    {
        Start("Exercise_Pickup_4x4.xml");
        try
        {
            var pickup = Vehicles().MainVehicle.Dynamics;
            var transfer = pickup.GetInteriorComponent<ITransfer>();
            Assert.IsType<TransferController>(transfer);
            // Key, neutral, drive, half throttle, then lever 1 at 1.5 s: the vehicle should be
            // moving between 5 and 60 km/h in four-high.
            HudTests.Drive(3f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.8 Gearbox_Neutral 1", "0.9 Gearbox_Neutral 0",
                "1 Gearbox_Drive 1", "1.1 Gearbox_Drive 0", "1.2 Vehicle_Throttle 0.5", "1.5 Pickup_Transmission1 1");
            Assert.InRange(pickup.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), 5f, 60f);
            Assert.Equal(TransferState.FourH, transfer.TransferPosition);
            Assert.Equal(TransferState.FourH, Bus(DataBusKey.Transfer));
            // Lever 2 on top of lever 1 selects four-low; releasing both returns the transfer to
            // two-high.
            HudTests.Drive(0.5f, "0 Pickup_Transmission2 1");
            Assert.Equal(TransferState.FourL, Bus(DataBusKey.Transfer));
            HudTests.Drive(0.5f, "0 Pickup_Transmission2 0", "0 Pickup_Transmission1 0");
            Assert.Equal(TransferState.TwoH, transfer.TransferPosition);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Pickup_Transmission1", "Pickup_Transmission2");
        }
    }

    [Fact]
    public void TheRiderWalksTheMotorcycleOnlyWithItsKickstandUp()
    {
        Start("Exercise_Yamaha_YBR_125.xml");
        try
        {
            var bike = Vehicles().MainVehicle.Dynamics;
            var rigidbody = bike.GetInteriorComponent<IVehicleRigidbody>();
            // With the kickstand down the maneuver input leaves the motorcycle still; once it is
            // raised the bike is walked at 3 to 5 km/h.
            HudTests.Drive(1f, "0 Motorcycle_KickStand 1", "0 Motorcycle_Maneuver 1");
            Assert.Equal(0f, rigidbody.SpeedInKilometersPerHour());
            HudTests.Drive(3f, "0 Motorcycle_KickStand 0");
            Assert.InRange(rigidbody.SpeedInKilometersPerHour(), 3f, 5f);
        }
        finally
        {
            Release("Motorcycle_Maneuver");
        }
    }
}
