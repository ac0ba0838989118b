using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TellaDor.Services.Orchestrator.Plugins;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Orchestrator
{
    public class OrchestratorInstaller : SMKMonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SceneOrchestrator>().AsSingle();
            // The simulator FSM is created in this context, so that its actions reach the orchestrator
            Container.Bind<FsmFactory>().AsSingle();
            // A scene service is instanced twice when its scene holds two: the services of the scenes before are gone
            Container.Bind<ServiceHelper>().AsSingle();
            // The scene services that ServicesLoaderPlugin initializes, in this order
            Container.BindInstance(InitializationOrder()).WithId("initializationOrder");
            // The scene's VR service, which the calibrable pieces wait for in VR
            Container.BindInterfacesTo<VR.SceneVRService>().AsSingle();
            BindPlugins();
        }

        private List<Type> InitializationOrder()
        {
            var order = new List<Type> { typeof(SceneryService.ISceneryService), typeof(TellaDor.Services.Algoryx.IAlgoryxCollisionsService), typeof(IVehicleService),
                typeof(EnvironmentService.IEnvironmentService), typeof(IPhysicEnvironmentService), typeof(ITrafficService) };
            // A product with a deformable surface: its terrains' service, with the trainee's machine's shovels and the
            // unload zones of the scenery and of the traffic's trucks
            if (Configuration.TryGetValue("Product_Has_DeformableSurface", out bool hasDeformableSurface) && hasDeformableSurface)
                order.Add(typeof(IDeformableTerrainsOperationsService));
            if (!SimMode.IsReplayMode()) order.Add(typeof(Passengers.IPassengersService));
            if (!SimMode.IsReplayMode() && !SimMode.IsTrainingManagerMode())
            {
                order.Add(typeof(IDataBusService));
            }
            if (!SimMode.IsTrainingManagerMode())
            {
                order.Add(typeof(Telemetry.ITelemetryService));
            }
            order.Add(typeof(Infraction.IInfractionService));
            order.Add(typeof(ITrainingManagerSceneService));
            // The minimap, with the machine's icon, before the HUD's panel that shows it
            if (!SimMode.IsReplayMode() && !SimMode.IsTrainingManagerMode())
            {
                order.Add(typeof(IMiniMapService));
            }
            // The HUD shows the machine's panels from the telemetry
            if (!SimMode.IsTrainingManagerMode())
            {
                order.Add(typeof(IDriverTargetService));
                order.Add(typeof(IGUIService));
            }
            if (Container.Resolve<VR.IGlobalVRService>().IsVR()) order.Add(typeof(VR.ISceneVRService));
            order.Add(typeof(IAWSCameraService));
            // The vegetation is drawn for the cameras that the camera service made
            order.Add(typeof(IVegetationService));
            // The spawner places the machine at the scenery's spawn point, with its popups, and starts its physics
            if (!SimMode.IsReplayMode() && !SimMode.IsTrainingManagerMode())
            {
                order.Add(typeof(IVehicleSpawnerService));
            }
            return order;
        }

        private void BindPlugins()
        {
            MethodInfo bindPlugin = typeof(OrchestratorInstaller).GetMethod(nameof(BindPlugin), BindingFlags.Instance | BindingFlags.NonPublic);
            HashSet<Type> boundInterfaces = new HashSet<Type>();

            IEnumerable<Type> pluginClasses = typeof(IOrchestratorPlugin).Assembly.GetTypes()
                .Where(type => type.IsClass && !type.IsAbstract && typeof(IOrchestratorPlugin).IsAssignableFrom(type))
                .OrderBy(type => type.FullName);

            foreach (Type pluginClass in pluginClasses)
            {
                foreach (Type pluginInterface in pluginClass.GetInterfaces().Where(IsPluginInterface))
                {
                    if (boundInterfaces.Add(pluginInterface))
                    {
                        bindPlugin.MakeGenericMethod(pluginInterface, pluginClass).Invoke(this, null);
                    }
                    else
                    {
                        Debug.LogWarning("OrchestratorInstaller " + pluginInterface.Name + " is already bound; " + pluginClass.Name + " is left out");
                    }
                }
            }
        }

        private static bool IsPluginInterface(Type type)
        {
            return type != typeof(IOrchestratorPlugin) && typeof(IOrchestratorPlugin).IsAssignableFrom(type);
        }

        private void BindPlugin<TPluginInterface, TPlugin>() where TPlugin : IOrchestratorPlugin, TPluginInterface
        {
            Container.Bind<TPluginInterface>().To<TPlugin>().AsSingle();
            Container.Bind<IOrchestratorPlugin>().WithId(typeof(TPluginInterface)).To<TPlugin>().AsSingle();
        }
    }
}
