/*
 * Zenject bindings: the scene service, as one instance under its interfaces and own type, the
 * asset step and an automotive trigger helper are always bound. The other steps, the editor
 * service and two route-creator factories are bound only in training-manager mode.
 */
using TellaDor.Services;
using TellaDor.Services.TrainingManager;

public class TrainingManagerInstaller : SMKMonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<TrainingManagerSceneService>().AsSingle();
        // Zenject gathers every BaseTrainingManagerStep binding into the list injected into the
        // scene service, which filters and orders them.
        Container.Bind<BaseTrainingManagerStep>().To<AssetTMStep>().AsSingle();
        Container.BindInterfacesTo<IsInsideTriggerAutomotive>().AsSingle();
        if (SimMode.IsTrainingManagerMode())
        {
            // The steps of the exercise's AGX items and circuit lines, and the editor of the exercise with its routes
            Container.Bind<BaseTrainingManagerStep>().To<AGXAssetTMStep>().AsSingle();
            Container.Bind<BaseTrainingManagerStep>().To<MoundTMStep>().AsSingle();
            Container.Bind<BaseTrainingManagerStep>().To<CircuitLineTMStep>().AsSingle();
            Container.BindInterfacesAndSelfTo<TrainingManagerEditorGlobalService>().AsSingle();
            // Both factories share one type and differ only by id, so consumers must ask by id.
            Container.BindFactory<RouteCreator.RouteCreatorManager, RouteCreatorManager.Factory>().WithId("userVehicle");
            Container.BindFactory<RouteCreator.RouteCreatorManager, RouteCreatorManager.Factory>().WithId("traffic");
        }
    }
}
