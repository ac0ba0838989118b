using TellaDor.HUD.Services;
using TellaDor.Services;
using TellaDor.ZMS;

/// <summary>
/// Binds, for the exercise scene's context, the HUD: the GUI service, from its prefab that holds the screens, the HUD
/// elements, the popups' names and the monitors, the event hub that the HUD's widgets publish on, and the special screens'
/// service, from its prefab with the special screens' manager and database, and the minimap's service, from its prefab
/// with the minimap's prefab and icons.
/// </summary>
public class HUDInstaller : SMKMonoInstaller
{
    public const string GUIServicePrefab = "GUIService";
    public const string SpecialScreenServicePrefab = "SpecialScreenService";
    public const string MiniMapServicePrefab = "MiniMapService";

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<GUIService>().FromComponentInNewPrefabResource(GUIServicePrefab).AsSingle();
        Container.Bind<IEventHUB>().To<EventHUB>().AsSingle();
        Container.BindInterfacesAndSelfTo<MiniMapService>().FromComponentInNewPrefabResource(MiniMapServicePrefab).AsSingle();
        Container.Bind<ISpecialScreenService>().To<SpecialScreenService>().FromComponentInNewPrefabResource(SpecialScreenServicePrefab).AsSingle();
    }
}
