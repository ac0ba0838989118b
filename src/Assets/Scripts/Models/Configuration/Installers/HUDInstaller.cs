using TellaDor.HUD.Services;
using TellaDor.ZMS;

/// <summary>
/// Binds, for the exercise scene's context, the HUD: the GUI service, from its prefab that holds the screens, the HUD
/// elements, the popups' names and the monitors, and the event hub that the HUD's widgets publish on.
/// </summary>
public class HUDInstaller : SMKMonoInstaller
{
    public const string GUIServicePrefab = "GUIService";

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<GUIService>().FromComponentInNewPrefabResource(GUIServicePrefab).AsSingle();
        Container.Bind<IEventHUB>().To<EventHUB>().AsSingle();
    }
}
