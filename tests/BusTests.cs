/*
 * Two tests boot the host, run its frame loop for 3 s and query the telemetry service. The first
 * turns the key and holds the throttle through Rewired's player 0, then checks that the rpm
 * reaches the telemetry and equals the data bus's RPM entry. The second checks that a known id
 * with no writer reads as absent.
 */
using System.Collections.Generic;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using Xunit;

// The machine's components write the data bus, and the telemetry reads it back by TelemetryId.
public class BusTests
{
    /// <summary>
    /// Both helpers work on the context that Host.Boot.Start creates, so each test calls Start
    /// first.
    /// </summary>
    static T Resolve<T>() where T : class => Host.Boot.Context.Container.Resolve<T>();

    static void Run(float seconds) => EngineLoop.Run(seconds, Host.Program.FrameStep);

    [Fact]
    public void TheBusCarriesTheMachinesValuesToTheTelemetry()
    {
        Host.Boot.Start();
        Run(3f);
        var telemetry = Resolve<ITelemetryService>();
        Assert.True(telemetry.IsServiceReady);
        Assert.True(telemetry.TryGetValue(TelemetryId.MotorRotation, out float rpm));
        Assert.Equal(0f, rpm);
        Assert.False(telemetry.TryGetValue(TelemetryId.IgnitionKey, out float key)); // the key is off (-1)

        var player = ReInput.players.GetPlayer(0);
        player.SetActionValue("Vehicle_Key1", 1);
        player.SetActionValue("Vehicle_Key2", 1);
        Run(0.3f);
        player.SetActionValue("Vehicle_Key2", 0);
        player.SetActionValue("Vehicle_Throttle", 1);
        Run(1f);
        Assert.True(telemetry.TryGetValue(TelemetryId.MotorRotation, out rpm) && rpm > 500f);
        Assert.Equal(1f, telemetry.GetValue(TelemetryId.EngineRunning));
        Assert.True(Resolve<IDataBusService>().TryRead(DataBusKey.RPM, out DataBusObject data) && (float)data.Value == rpm);
        // The throttle is let go at the end so that later tests don't start with it held.
        player.SetActionValue("Vehicle_Throttle", 0);
    }

    [Fact]
    public void AValueThatNoWriterPublishedIsAbsent()
    {
        Host.Boot.Start();
        Run(3f);
        var telemetry = Resolve<ITelemetryService>();
        Assert.True(telemetry.ContainsId(TelemetryId.ForkLift));
        Assert.False(telemetry.TryGetValue(TelemetryId.ForkLift, out float lift));
        // An absent value comes out as -1 rather than 0.
        Assert.Equal(-1f, lift);
    }
}
