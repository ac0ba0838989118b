using TellaDor.Services;
using TellaDor.Services.TrainingManager;

/// <summary>
/// Binds, for the exercise scene's context, the training manager's run of the exercise: its scene service, the steps
/// that build the exercise's items (in the Training manager mode its AGX assets, mounds and circuit lines too, and
/// the editor of the exercise with its routes), and the check of the trainee's machine inside the trigger zones.
/// </summary>
public class TrainingManagerInstaller : SMKMonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<TrainingManagerSceneService>().AsSingle();
        Container.Bind<BaseTrainingManagerStep>().To<AssetTMStep>().AsSingle();
        Container.BindInterfacesTo<IsInsideTriggerAutomotive>().AsSingle();
        if (SimMode.IsTrainingManagerMode())
        {
            // The steps of the exercise's AGX items and circuit lines, and the editor of the exercise with its routes
            Container.Bind<BaseTrainingManagerStep>().To<AGXAssetTMStep>().AsSingle();
            Container.Bind<BaseTrainingManagerStep>().To<MoundTMStep>().AsSingle();
            Container.Bind<BaseTrainingManagerStep>().To<CircuitLineTMStep>().AsSingle();
            Container.BindInterfacesAndSelfTo<TrainingManagerEditorGlobalService>().AsSingle();
            Container.BindFactory<RouteCreator.RouteCreatorManager, RouteCreatorManager.Factory>().WithId("userVehicle");
            Container.BindFactory<RouteCreator.RouteCreatorManager, RouteCreatorManager.Factory>().WithId("traffic");
        }
    }
}
