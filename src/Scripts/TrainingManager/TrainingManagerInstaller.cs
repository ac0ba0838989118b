using TellaDor.Services;
using TellaDor.Services.TrainingManager;

/// <summary>
/// Binds, for the exercise scene's context, the training manager's run of the exercise: its scene service, the steps
/// that build the exercise's items, and the check of the trainee's machine inside the trigger zones.
/// </summary>
public class TrainingManagerInstaller : SMKMonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<TrainingManagerSceneService>().AsSingle();
        Container.Bind<BaseTrainingManagerStep>().To<AssetTMStep>().AsSingle();
        Container.BindInterfacesTo<IsInsideTriggerAutomotive>().AsSingle();
    }
}
