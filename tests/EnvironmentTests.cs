/*
 * Boots the simulator with the default exercise or an edited one, steps the engine loop for a few
 * seconds of simulated time, and reads the environment back through services resolved from the
 * boot context's container. Each test follows one chain: the exercise's weather, hour and wind
 * reaching the environment configuration, grip, shadows, wind drag, telemetry and data bus;
 * defaults for missing or invalid values; modifiers set at run time; the windshield's shader
 * values; traffic spawning and clearing; and the debug environment of the Mine scenario. Services
 * are resolved only after Start, since the container is reached through the booted context.
 */
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services;
using UnityEngine;
using Xunit;

// The exercise's world (scenery, environment, terrain, vegetation, traffic, windshield, dust).
public class EnvironmentTests
{
    /// <summary>
    /// Resolves from the booted context's container, so it is only called after Host.Boot.Start;
    /// the project-level IContextService is reached through Host.Boot.Project.Resolve instead, as
    /// the traffic test does.
    /// </summary>
    static T Scene<T>() => Host.Boot.Context.Container.Resolve<T>();

    [Fact]
    public void TheEnvironmentTakesTheWeatherAndTimeOfDayThatTheExerciseSets()
    {
        Host.Boot.Start();
        // Three seconds of frames let the services read the exercise before anything is checked;
        // the expected values are the default exercise's moderate rain, east wind and noon.
        EngineLoop.Run(3f, Host.Program.FrameStep);
        IEnvironmentConfiguration environment = Scene<IEnvironmentService>().EnvironmentConfig;
        Assert.Equal(EnvironmentParams.TWeather.RAINY, environment.CurrentWeather);
        Assert.Equal(EnvironmentParams.TIntensity.MODERATE, environment.CurrentIntensity);
        Assert.Equal(EnvironmentParams.TDirection.EAST, environment.CurrentDirectionWind);
        Assert.Equal(12f, environment.CurrentDaytimeHour);
        // Assert.Single also fails if any other modifier, such as an asphalt event, was applied on
        // top of the weather.
        Assert.IsType<RainyModifier>(Assert.Single(environment.ModifiersApplied));
        // Rain gives a grip of 0.8, against 1 under the sunny default in the next test.
        Assert.Equal(0.8f, Scene<IPhysicEnvironmentService>().GripFactor);
        // Daytime shadow distance is 150; the night test expects it to fall to 60.
        Assert.Equal(150f, QualitySettings.shadowDistance);
        // The low east wind (5 m/s) on the still machine's 30 m2
        var drag = Scene<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<DynamicWind.RegionWind.IDragForce>();
        // The expected drag is 0.5 × 1.225 × 0.9 × 30 × 25, the 25 being the 5 m/s wind squared:
        // about 413.44 N, compared to one decimal place.
        Assert.Equal(0.5f * 1.225f * 0.9f * 30f * 25f, drag.ForceMagnitude, 1);
        // The bus carries them: the hour and temperature to the telemetry, the wind's share of its scale
        var telemetry = Scene<TellaDor.Services.Telemetry.ITelemetryService>();
        Assert.Equal(12f, telemetry.GetValue(TellaDor.Services.Telemetry.TelemetryId.CurrentDaytimeHour));
        Assert.Equal(12f, telemetry.GetValue(TellaDor.Services.Telemetry.TelemetryId.CurrentDegrees));
        Assert.True(Scene<IDataBusService>().TryRead(DataBusKey.WindIntensity, out DataBusObject wind));
        // The bus holds the drag force divided by 20000, about 0.0207 here, compared to three
        // decimals against the live force rather than a constant.
        Assert.Equal(drag.ForceMagnitude / 20000f, (float)wind.Value, 3);
    }

    [Fact]
    public void AnEnvironmentValueThatTheExerciseDoesNotGiveOrNamesWronglyTakesItsDefault()
    {
        // The exercise is loaded as an editable key-value set before Start, so one key can be
        // dropped and another given a value outside its enum.
        var exercise = Host.Boot.LoadExercise();
        exercise.Remove("DAYTIME");
        exercise["WEATHER_TYPE"] = "Stormy";
        // The capture spans Start because both warnings are written while the exercise is read.
        using (var log = new LogCapture())
        {
            Host.Boot.Start(exercise);
            EngineLoop.Run(2f, Host.Program.FrameStep);
            IEnvironmentConfiguration environment = Scene<IEnvironmentService>().EnvironmentConfig;
            Assert.Equal(EnvironmentParams.TWeather.SUNNY, environment.CurrentWeather);
            Assert.Equal(EnvironmentParams.TDaytime.DAY, environment.CurrentDaytime);
            Assert.True(log.Has("The exercise sets no DAYTIME"));
            Assert.True(log.Has("The exercise's WEATHER_TYPE [Stormy] is not a TWeather"));
            // A grip of 1 shows the sunny default also reached the physics, against 0.8 under the
            // default rain.
            Assert.Equal(1f, Scene<IPhysicEnvironmentService>().GripFactor);
        }
    }

    [Fact]
    public void TheSceneryWritesItsSettingsAndTheNightShortensTheShadows()
    {
        Host.Boot.Start();
        EngineLoop.Run(2f, Host.Program.FrameStep);
        Assert.NotNull(Scene<IConfiguration>().GetSetting<EnvironmentSetting>());
        // Setting night at run time moves the hour to 0 and the shadow distance from 150 to 60
        // before any frame runs.
        Scene<IEnvironmentService>().SetModifier(EnvironmentParams.TDaytime.NIGHT);
        Assert.Equal(0f, Scene<IEnvironmentService>().EnvironmentConfig.CurrentDaytimeHour);
        Assert.Equal(60f, QualitySettings.shadowDistance);
        // the night's post-processing profile takes the day's place
        EngineLoop.Run(0.1f, Host.Program.FrameStep);
        Assert.NotNull(GameObject.Find("PostProcessing_NIGHT(Clone)"));
        Assert.Null(GameObject.Find("PostProcessing_DAY(Clone)"));
    }

    [Fact]
    public void AnAsphaltEventAppliesItsModifierOnTopOfTheWeatherAndTakesTheGrip()
    {
        Host.Boot.Start();
        EngineLoop.Run(2f, Host.Program.FrameStep);
        var environment = Scene<IEnvironmentService>();
        // Aquaplaning is added alongside the rain rather than replacing it, so both modifiers are
        // listed and the grip falls from 0.8 to 0.4.
        environment.SetModifier(EnvironmentParams.TModifier.AQUAPLANING);
        Assert.Contains(environment.EnvironmentConfig.ModifiersApplied, m => m is AquaplaningModifier);
        Assert.Contains(environment.EnvironmentConfig.ModifiersApplied, m => m is RainyModifier);
        Assert.Equal(0.4f, Scene<IPhysicEnvironmentService>().GripFactor);
        // Passing false removes only the aquaplaning modifier, so the grip returns to the rainy
        // 0.8.
        environment.SetModifier(EnvironmentParams.TModifier.AQUAPLANING, false);
        Assert.Equal(0.8f, Scene<IPhysicEnvironmentService>().GripFactor);
    }

    [Fact]
    public void TheWindshieldsGlassTakesTheWeather()
    {
        Host.Boot.Start();
        EngineLoop.Run(2f, Host.Program.FrameStep);
        var cab = Scene<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        var glass = cab.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh;
        var block = new MaterialPropertyBlock();
        // The glass keeps its rain value in a MaterialPropertyBlock, so it is read back into one;
        // moderate rain is expected to give two thirds.
        glass.GetPropertyBlock(block);
        Assert.Equal(2f / 3f, block.GetFloat(SMKGlassHelper.RAIN_INTENSITY), 3);
        Assert.True(cab.GetComponentInChildren<TellaDor.Vehicles.WindshieldManager>().gameObject.activeSelf);
        Assert.Equal(1f, Shader.GetGlobalFloat("WindshieldIntensity"));

        // Switching to sunny updates the block at once, to a rain value of 0, and deactivates the
        // windshield manager's object; the lookup passes true so the inactive child is still
        // found.
        Scene<IEnvironmentService>().SetModifier(EnvironmentParams.TWeather.SUNNY);
        glass.GetPropertyBlock(block);
        Assert.Equal(0f, block.GetFloat(SMKGlassHelper.RAIN_INTENSITY));
        Assert.False(cab.GetComponentInChildren<TellaDor.Vehicles.WindshieldManager>(true).gameObject.activeSelf);
    }

    [Fact]
    public void TheTrafficServiceSpawnsTheSceneriesTrafficOntoTheLanesAsTheIntensitySaysAndClearsIt()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start(Host.Boot.LoadExercise(System.IO.Path.Combine(Application.dataPath, "Exercise_Traffic.xml")));
            EngineLoop.Run(2f, Host.Program.FrameStep);
            // The cast reaches the spawner, which the ITrafficService interface does not expose
            // here.
            var traffic = (AlgoryxTrafficService)Scene<ITrafficService>();
            var cars = traffic.TrafficSpawner.Cars;
            Assert.Equal(10, cars.Count);
            // Six of the ten spawned cars are Golfs.
            Assert.Equal(6, cars.Count(c => c.GetComponent<VehicleFactory.TrafficVehicleType>().VehicleInfo == VehicleFactory.TrafficVehicleInfo.Id.Golf));
            // The exercise's intensity 0.2: two cars on the lanes, the others parked
            Assert.Equal(2, traffic.TrafficSpawner.Amount);
            var driving = cars.Where(car => car.activeSelf).ToList();
            Assert.Equal(2, driving.Count);
            var lanes = Object.FindObjectOfType<TSMainManager>().lanes;
            // Each active car must stand at some lane's starting point, matched on the z
            // coordinate alone.
            Assert.All(driving, car => Assert.Contains(lanes, lane => lane.StartingPoint.z == car.transform.position.z));
            Assert.Equal(50, lanes[0].localizedMaxSpeed);
            Assert.Equal(0.2f, Scene<TellaDor.Services.Telemetry.ITelemetryService>().GetValue(TellaDor.Services.Telemetry.TelemetryId.TrafficIntensity), 3);

            // Setting the intensity to 0 acts without a frame run: the log line, every car
            // deactivated, and the modified exercise parameter written as "0.00" with two
            // decimals.
            traffic.TrafficIntensity = 0f;
            Assert.True(log.Has("The traffic is cleared"));
            Assert.All(cars, car => Assert.False(car.activeSelf));
            Assert.Equal("0.00", Host.Boot.Project.Resolve<IContextService>().ModifiedExerciseParameteres["TRAFFIC_INTENSITY"]);
        }
    }

    [Fact]
    public void AScenarioWithADebugEnvironmentAndNoTrafficRunsTheDebugEnvironmentAndSpawnsNoCars()
    {
        var exercise = Host.Boot.LoadExercise();
        // The Mine scenario brings the debug environment, which still reads rainy weather but
        // applies no modifier, while the traffic service reports ready with no spawner.
        exercise["SCENARIO"] = "Mine";
        Host.Boot.Start(exercise);
        EngineLoop.Run(2f, Host.Program.FrameStep);
        var environment = Scene<IEnvironmentService>();
        Assert.IsType<DebugEnvironmentService>(environment);
        Assert.True(environment.IsServiceReady);
        Assert.Equal(EnvironmentParams.TWeather.RAINY, environment.EnvironmentConfig.CurrentWeather);
        Assert.Empty(environment.EnvironmentConfig.ModifiersApplied);
        var traffic = (AlgoryxTrafficService)Scene<ITrafficService>();
        Assert.True(traffic.IsServiceReady);
        Assert.Null(traffic.TrafficSpawner);
    }
}
