/*
 * Boots the simulation and steps its frame loop through EngineLoop, then checks the network setup
 * by the lines logged and by the state of the orchestrator, the client scene and the main
 * vehicle's network components. The second test stops the host half a second into the load and
 * expects the load to end at the second network step; finally starts the host again even when an
 * assertion fails.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using Xunit;

// The simulation mode's network steps and the machine's sync behaviours.
public class NetworkTests
{
    [Fact]
    public void TheNetworkStepsSpawnTheMachineOnTheNetworkAndStartItsSyncBehaviours()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            EngineLoop.Run(2f, Host.Program.FrameStep);
            Assert.True(log.Has("[SimNetworkManager] Player ready on connection 0"));
            Assert.True(log.Has("[NetInitializeThirdStepPlugin] Initialized"));
            Assert.True(Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady);
            Assert.True(ClientScene.ready);
            var machine = (Component)Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
            var identity = machine.GetComponent<NetworkIdentity>();
            // The machine must be the server's own, authority-holding, runtime network object.
            Assert.True(identity.isServer && identity.hasAuthority && NetGameObjectUtils.IsRuntimeNetObject(machine.gameObject));
            Assert.True(log.Has("[HierarchyStatusSync] " + machine.name + " netId " + identity.netId + " starts on the network"));
            // The machine is expected to carry exactly four NetworkTransformChild components.
            Assert.Equal(4, machine.GetComponents<NetworkTransformChild>().Length);
        }
    }

    [Fact]
    public void AHostThatStopsWhileTheExerciseLoadsStopsTheLoadThroughTheFailurePath()
    {
        var network = Host.Boot.Project.Resolve<SimNetworkManager>();
        using (var log = new LogCapture())
        {
            try
            {
                Host.Boot.Start();
                EngineLoop.Run(0.5f, Host.Program.FrameStep);
                network.StopHost();
                EngineLoop.Run(1f, Host.Program.FrameStep);
                Assert.True(log.Has("The load stopped at INetInitializeSecondStepPlugin"));
                Assert.False(Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady);
            }
            finally { network.StartHost(); }
        }
    }
}
