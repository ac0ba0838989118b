/*
 * Tests for the vegetation service's scenery, snow and camera setup, the rearview mirror cameras
 * after a breakdown, and the fake deformable-terrain service. Each test boots the program and runs
 * two seconds of frames before reading services from the container.
 */
using System.Linq;
using AwesomeTechnologies.VegetationStudio;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// The vegetation service with the rearview mirrors, the dust, the
// deformable terrains.
public class VegetationAndRearviewMirrorTests
{
    /// <summary>
    /// Resolves a service from the boot context's container.
    /// </summary>
    static T Scene<T>() => Host.Boot.Context.Container.Resolve<T>();

    [Fact]
    public void TheVegetationTakesTheSceneryCountryAndSnowAndIsDrawnForTheCameras()
    {
        var exercise = Host.Boot.LoadExercise();
        // The weather keys are set on the loaded exercise before Start, so the boot reads them.
        exercise["WEATHER_TYPE"] = "SNOW";
        exercise["WEATHER_INTENSITY"] = "HIGH";
        Host.Boot.Start(exercise);
        EngineLoop.Run(2f, Host.Program.FrameStep);
        Assert.True(Scene<IVegetationService>().IsServiceReady);
        var system = VegetationStudioManager.Instance.VegetationSystemList.Single();
        // With snow at HIGH intensity, the vegetation system's snow amount is 1.
        Assert.Equal(1f, system.EnvironmentSettings.SnowAmount);
        Assert.Equal("QuarryMediterranean", system.PersistentVegetationStorage.PersistentVegetationStoragePackage.name);
        Assert.Same(EnviroSkyMgr.instance.Components.windZone, system.SelectedWindZone);
        // xUnit's Subset requires every environment camera of the main logic camera to be among
        // Vegetation Studio's cameras.
        Assert.Subset(VegetationStudioManager.Cameras.ToHashSet(), Scene<IAWSCameraService>().MainLogicCamera.EnvironmentCameras.ToHashSet());
    }

    [Fact]
    public void ABrokenMirrorSwitchesOffTheCamerasOfItsSide()
    {
        Host.Boot.Start();
        EngineLoop.Run(2f, Host.Program.FrameStep);
        Scene<IVehicleService>().MainVehicle.BreakdownController.Break(VehicleDynamics.Breakdown.Id.LeftMirrorBroken);
        var cameras = Scene<IRearviewService>().GetRearviewCameras().ToList();
        // Exactly two rearview cameras exist, one per side.
        Assert.Equal(2, cameras.Count);
        Assert.False(cameras.Single(c => c.name == "LeftRearview").enabled);
        Assert.True(cameras.Single(c => c.name == "RightRearview").enabled);
    }
}

/// <summary>
/// A build without deformable surfaces resolves the fake service; the log checks confirm its
/// scenery cargo writer never appears and the load still completes.
/// </summary>
public class FakeDeformableTerrainTests
{
    [Fact]
    public void AProductWithoutDeformableSurfaceHasTheFakeServiceWhichGivesNoSceneryCargo()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            EngineLoop.Run(2f, Host.Program.FrameStep);
            var service = Host.Boot.Context.Container.Resolve<IDeformableTerrainsOperationsService>();
            Assert.IsType<FakeDeformableTerrainsOperationService>(service);
            Assert.Null(service.GetSceneryCargoManager());
            Assert.True(log.Has(" writers: "));
            Assert.False(log.Has("SceneryCargoManagerWriter"));
            Assert.False(log.Has("The load stopped"));
        }
    }
}
