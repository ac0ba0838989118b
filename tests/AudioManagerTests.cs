using System.Linq;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using Xunit;

// The audio managers on the machines that the host joins them to, playing from the machine's state.
public class AudioManagerTests
{
    [Fact]
    public void TheDumpersWindBrakesHornAndWipersSoundInOneDrive()
    {
        using (var log = new LogCapture())
        using (var cockpit = new MachineTests.Cockpit())
        {
            // The exercise's low wind blows from the start; the dumper rolls in drive
            cockpit.Drive(4f, MachineTests.StartInDrive.Append("1.5 Vehicle_Throttle 1").ToArray());
            Assert.True(log.Has("Sound Wind_On starts on the machine"));
            // Nothing has braked yet, so a brake sound found after the next drive comes from the
            // brake input.
            Assert.False(log.Has("Sound Brakes starts"));

            // Full service brake at speed, the horn, the wipers' first position
            cockpit.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1", "0.5 Vehicle_Horn 1", "0.6 Vehicle_Horn 0", "0.8 Vehicle_WiperSlow 1");
            var brakes = Object.FindObjectOfType<DumperBrakesAudioManager>();
            // The manager must sit under the main vehicle's model, which shows the host joined it
            // to that machine.
            Assert.True(brakes.transform.IsChildOf(Host.Boot.Context.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform));
            // The volume must be above 0.01, so the service brake is heard and not only started.
            Assert.InRange(brakes.serviceBrakeAudio.volume, 0.01f, 1f);
            // The sound's name is the failure message, so a miss names the sound that did not
            // start.
            foreach (var sound in new[] { "Brakes", "Horn_On", "Horn_Off", "Wiper_Washer_On" })
                Assert.True(log.Has("Sound " + sound + " starts on the machine"), sound);
        }
    }

    [Fact]
    public void TheDumpersBrakeOilWarningSoundsUntilRepairedAndTheTrucksErrorPanelWhenItsFuelRunsOut()
    {
        using (var cockpit = new MachineTests.Cockpit())
        {
            // A breakdown that is no warning's (the lights) sounds none; the brakes' low oil pressure sounds the intermittent one
            cockpit.Drive(0.4f, "0.1 Vehicle_Key1 1", "0.2 Breakdown_Break_Lights 1", "0.3 Breakdown_Break_Lights 0");
            var warning = Object.FindObjectOfType<WarningDumperAudioManager>();
            Assert.False(warning.audioSourceIntermittent.isPlaying || warning.audioSourceContinuous.isPlaying);
            cockpit.Drive(0.3f, "0 Breakdown_Break_Brakes 1", "0.1 Breakdown_Break_Brakes 0");
            Assert.True(warning.audioSourceIntermittent.isPlaying);
            Assert.False(warning.audioSourceContinuous.isPlaying);
            // The instructor's button again repairs it: the warning stops
            cockpit.Drive(0.3f, "0 Breakdown_Break_Brakes 1", "0.1 Breakdown_Break_Brakes 0");
            Assert.False(warning.audioSourceIntermittent.isPlaying);
        }
        // The truck's engine runs when the instructor empties its tank
        var truck = Host.Boot.LoadExercise(System.IO.Path.Combine(Application.dataPath, "Exercise_Truck_Scania_R440.xml"));
        using (var log = new LogCapture())
        using (var cockpit = new MachineTests.Cockpit(truck))
        {
            // Key2 is held from 0.3 to 0.8, and the tank is emptied at 1.2, which leaves 0.3
            // before the drive ends.
            cockpit.Drive(1.5f, "0.2 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1.2 Breakdown_No_Fuel 1", "1.3 Breakdown_No_Fuel 0");
            Assert.True(log.Has("Sound Piloto_Error starts on the machine"));
        }
    }
}
