/*
 * Tests for how the trainee's machine is spawned and found through the vehicle service, how an
 * unknown machine type stops the load and its teardown, and how a joint descriptor is validated.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDatabase;
using Xunit;

// The trainee's machine is built by the program's factory and found through the vehicle service.
public class VehicleTests
{
    /// <summary>
    /// Resolves the vehicle service afresh from the boot container on each call.
    /// </summary>
    static IVehicleService VehicleService() => Host.Boot.Context.Container.Resolve<IVehicleService>();

    [Fact]
    public void TheTraineesMachineIsSpawnedAndItsComponentsFound()
    {
        Host.Boot.Start();
        EngineLoop.Run(2f, Host.Program.FrameStep);
        var vehicle = VehicleService().MainVehicle;
        Assert.True(VehicleService().IsServiceReady);
        // The default exercise spawns the CAT_775G.
        Assert.Equal(UserVehicleId.CAT_775G, vehicle.Id);
        Assert.IsType<InclinometerAGX>(vehicle.Dynamics.GetInteriorComponent<IInclinometer>());
        Assert.NotNull(vehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>());
    }

    [Fact]
    public void AnUnknownMachineStopsTheLoadThroughTheFailurePath()
    {
        var exercise = Host.Boot.LoadExercise();
        // A VEHICLE_TYPE that names no machine makes the load stop at the services loader plugin.
        exercise["VEHICLE_TYPE"] = "Unknown";
        using (var log = new LogCapture())
        {
            Host.Boot.Start(exercise);
            EngineLoop.Run(2f, Host.Program.FrameStep);
            Assert.True(log.Has("The load stopped at IServicesLoaderPlugin"));
            Assert.False(VehicleService().IsServiceReady);
            // its teardown finalizes the services that the load reached, and those alone
            Host.Boot.Quit();
            Assert.True(log.Has("FinalizeInScene: TellaDor.Services.SceneryService.SceneryService"));
            Assert.False(log.Has("FinalizeInScene of the scene services failed"));
        }
    }

    [Fact]
    public void ADescriptorWithAMissingRequiredPartIsNotValid()
    {
        var joint = new GameObject("Joint").AddComponent<JointDescriptor>();
        var info = joint.Validate();
        Assert.False(info.IsValid);
        Assert.Contains("jointPosition", info.Message);
        // Assigning the missing jointPosition makes the same descriptor valid.
        joint.jointPosition = joint.transform;
        Assert.True(joint.Validate().IsValid);
    }
}
