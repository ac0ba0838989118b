/*
 * Checks two machines in a booted exercise: the excavator's bucket cargo and its scoring, and the
 * wheel loader's shovel-on-ground sound. Start boots the host with a machine's exercise and steps
 * frames until the vehicle service is ready. HudTests.Drive then feeds timed "time action value"
 * lines. Machine reads components off the resolved main vehicle. Start must come before Machine or
 * LetGo, because both resolve from the boot context's container. LetGo zeroes player 0's held
 * actions at the end so they do not carry into a later test.
 */
using TellaDor.Services;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.Infraction;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// The cargo of the machines' tools, the detectors that watch it and the shovels' sounds.
public class CargoTests
{
    /// <summary>
    /// Resolved again on each call, so it always returns the main vehicle of the exercise that
    /// Start booted last.
    /// </summary>
    static IUserVehicle Machine() => Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle;

    static void Start(string machine)
    {
        Host.Boot.Start(MachineTests.ExerciseWith(machine));
        var vehicles = Host.Boot.Context.Container.Resolve<IVehicleService>();
        // Stops at 600 frames even if the service never becomes ready; the test then goes on and
        // fails on its own asserts.
        for (int i = 0; i < 600 && !vehicles.IsServiceReady; i++)
            EngineLoop.Frame(Host.Program.FrameStep);
    }

    /// <summary>
    /// Writes 0 to each named action of player 0 and then runs one frame, so the engine reads the
    /// released values.
    /// </summary>
    static void LetGo(params string[] actions)
    {
        foreach (var action in actions)
            Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
        EngineLoop.Frame(Host.Program.FrameStep);
    }

    [Fact]
    public void TheExcavatorsBucketLoadedWithTheCabTurnedBackOrEmptiedFromTooHighIsScoredAndEmptiedAtRestIsNot()
    {
        using (var log = new LogCapture())
        {
            Start(Host.Vehicles.Excavator);
            // Key1 is turned on and Key2 is pulsed to start the engine, the swing is held from 0.5
            // s to 14 s, and a 50 % cargo pulse follows.
            HudTests.Drive(14.6f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Machinery_Swing 1",
                "14 Machinery_Swing 0", "14.1 Cargo_Weight50 1", "14.2 Cargo_Weight50 0");
            var bucket = Machine().GetComponentInVehicle<VehicleCargoContainer>();
            // Both values hold together only if the full bucket is 11250: 5625 / 0.5 = 11250.
            Assert.Equal(5625f, bucket.Cargo);
            Assert.Equal(0.5f, bucket.GetCargoRatio);
            Assert.True(log.Has("Infraction BadCabPositioningDuringOperation (6, Security)"));
            HudTests.Drive(0.5f, "0 Cargo_Weight0 1", "0.1 Cargo_Weight0 0");
            Assert.Equal(0f, bucket.Cargo);
            Assert.False(log.Has("Infraction ExcavatorUnloadingFromTooHigh"));
            // Emptying at rest added no security infraction, so only the one for the turned cab is
            // counted.
            Assert.Equal(1, Host.Boot.Context.Container.Resolve<IInfractionService>().Count(Category.Security));
            // The bucket raised 7 m above the machine (the host's arm has no bodies: it is put there) empties from too high
            bucket.transform.localPosition = new Vector3(0f, 7f, 8f);
            // Loads 25 % and then empties to 0 while the bucket sits at its raised position.
            HudTests.Drive(0.5f, "0 Cargo_Weight25 1", "0.1 Cargo_Weight25 0", "0.3 Cargo_Weight0 1", "0.4 Cargo_Weight0 0");
            Assert.True(log.Has("Infraction ExcavatorUnloadingFromTooHigh (7, Security)"));
            // Every action the test touched is released; Vehicle_Key2 was already set back to 0
            // inside the first drive.
            LetGo("Machinery_Swing", "Cargo_Weight50", "Cargo_Weight25", "Cargo_Weight0", "Vehicle_Key1");
        }
    }

    [Fact]
    public void TheLoadersShovelSoundsWhileItMovesWithTheShovelOnTheGround()
    {
        Start(Host.Vehicles.WheelLoader);
        // After the start, Drive is pulsed and the throttle is held at 1 from 0.7 s, so the loader
        // is moving when the contact is set.
        HudTests.Drive(2.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Gearbox_Drive 1",
            "0.6 Gearbox_Drive 0", "0.7 Vehicle_Throttle 1");
        var sound = Object.FindObjectOfType<AGXWheelLoaderShovelAudioManager>();
        // The audio manager sits under the machine's 3D model transform, so it moves with the
        // machine.
        Assert.Equal(Machine().Model3D.transform, sound.transform.parent);
        Assert.False(sound.shovelWithFloorAudio.isPlaying);
        // The shovel touches the ground (the AGX stand-in has no contacts: the contact's impact is made here)
        Machine().GetComponentInVehicle<AGXCollisionWithHeightField>().inContact = true;
        // 0.2 s lets the sound manager see the contact while the loader is still under throttle.
        HudTests.Drive(0.2f);
        Assert.True(sound.shovelWithFloorAudio.isPlaying);
        LetGo("Vehicle_Throttle", "Vehicle_Key1");
    }
}
