using System.Linq;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Descriptors;
using Xunit;
using static VppTests;

// The dust that a Vehicle Physics Pro machine raises, following its speed and the environment.
public class DustTests
{
    [Fact]
    public void TheBackhoesDustRisesWhileItDrivesInClearWeatherAndNotInTheRain()
    {
        Start("Exercise_JCB_3CX_Dry.xml");
        try
        {
            // its dust systems come over the network the next frame
            EngineLoop.Frame(Host.Program.FrameStep);
            var backhoe = Vehicles().MainVehicle;
            var pivot = backhoe.GetComponentInVehicle<DustParticleDescriptor>().particlePivot;
            var systems = pivot.GetComponentsInChildren<ParticleSystem>(true);
            // DustParticleComponent's system turns its emission; MultiDustParticleComponent's wheel systems play
            var behind = systems.Single(s => s.transform.parent == pivot);
            var wheels = systems.Where(s => s != behind).ToArray();
            Assert.Equal(2, wheels.Length);
            // Dust needs the behind emitter on and every wheel playing; no dust needs all of them
            // off, so a mixed state fails both.
            bool Dust() => behind.emission.enabled && wheels.All(w => w.isPlaying);
            bool NoDust() => !behind.emission.enabled && !wheels.Any(w => w.isPlaying);
            float Speed() => backhoe.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour();

            HudTests.Drive(3f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Gearbox_Drive 1",
                "1.1 Gearbox_Drive 0", "1.2 Vehicle_Throttle 0.8");
            Assert.True(Speed() > 5f);
            Assert.True(Dust());
            HudTests.Drive(2f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            Assert.True(Speed() < 1f);
            Assert.True(NoDust());

            // The instructor brings the rain: the machine drives off again and raises no dust
            Host.Boot.Context.Container.Resolve<IEnvironmentService>().SetModifier(EnvironmentParams.TWeather.RAINY);
            // Brake off and throttle back on, so a speed over 5 shows that the rain alone stops
            // the dust.
            HudTests.Drive(2f, "0 Vehicle_Brake 0", "0 Vehicle_Throttle 0.8");
            Assert.True(Speed() > 5f);
            Assert.True(NoDust());
        }
        finally
        {
            // Released in finally so no input stays held for the next test.
            Release("Vehicle_Key1", "Vehicle_Brake", "Vehicle_Throttle");
        }
    }
}
