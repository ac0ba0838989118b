/*
 * Registers the heads-up display services in the Zenject container, each as a single instance. The
 * GUI, minimap and special-screen services are built from prefabs loaded from Resources under the
 * names in the constants below. The event hub and the driver-target service are plain classes.
 */
using TellaDor.HUD.Services;
using TellaDor.Services;
using TellaDor.ZMS;

public class HUDInstaller : SMKMonoInstaller
{
    public const string GUIServicePrefab = "GUIService";
    public const string SpecialScreenServicePrefab = "SpecialScreenService";
    public const string MiniMapServicePrefab = "MiniMapService";

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<GUIService>().FromComponentInNewPrefabResource(GUIServicePrefab).AsSingle();
        Container.Bind<IEventHUB>().To<EventHUB>().AsSingle();
        // The driver's targets, which the dashboards, the pedal indication and the results read
        Container.BindInterfacesAndSelfTo<DriverTargetService>().AsSingle();
        Container.BindInterfacesAndSelfTo<MiniMapService>().FromComponentInNewPrefabResource(MiniMapServicePrefab).AsSingle();
        Container.Bind<ISpecialScreenService>().To<SpecialScreenService>().FromComponentInNewPrefabResource(SpecialScreenServicePrefab).AsSingle();
    }
}
