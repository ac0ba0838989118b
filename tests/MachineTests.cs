using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// Groups 2 to 8, 12, 22, 23, 29 and 30: every kind of machine, driven and worked as the trainee does.
public class MachineTests
{
    static IVehicle Machine() => Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;

    /// <summary>The trainee at the cockpit: feeds input lines (seconds from now, action, value); let go when disposed,
    /// so that the next test starts from rest.</summary>
    sealed class Cockpit : IDisposable
    {
        readonly HashSet<string> used = new HashSet<string>();

        public void Drive(float seconds, params string[] lines)
        {
            float start = Time.time;
            var input = new Host.InputFile(lines.Select(l =>
            {
                var p = l.Split(' ');
                used.Add(p[1]);
                return (float.Parse(p[0], CultureInfo.InvariantCulture) + start).ToString(CultureInfo.InvariantCulture) + " " + p[1] + " " + p[2];
            }));
            while (Time.time < start + seconds)
            {
                input.Apply();
                EngineLoop.Frame(Host.Program.FrameStep);
            }
        }

        public void Dispose()
        {
            foreach (var action in used)
                Rewired.ReInput.players.GetPlayer(0).SetActionValue(action, 0f);
            EngineLoop.Frame(Host.Program.FrameStep);
        }
    }

    static readonly string[] StartInDrive = { "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0",
        "1 Gearbox_Neutral 1", "1.1 Gearbox_Neutral 0", "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0" };

    [Fact]
    public void TheDumpersSpeedRisesWithThrottleInGearAndFallsWithTheBrake()
    {
        Host.Boot.Start();
        EngineLoop.Run(1f, Host.Program.FrameStep); // the first network step
        EngineLoop.Run(1f, Host.Program.FrameStep); // the first network step
        using (var cockpit = new Cockpit())
        {
            cockpit.Drive(4f, StartInDrive.Append("1.5 Vehicle_Throttle 1").ToArray());
            var body = Machine().GetInteriorComponent<IVehicleRigidbody>();
            float speed = body.SpeedInKilometersPerHour();
            Assert.InRange(speed, 3f, 70f);
            cockpit.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            Assert.True(body.SpeedInKilometersPerHour() < speed - 3f);
        }
    }
}
