/*
 * Binds the global orchestrator, the global scenery service's interfaces and the bundle service,
 * each as a single instance.
 */
namespace TellaDor.Services.Orchestrator
{
    public class GlobalOrchestratorInstaller : SMKMonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<GlobalOrchestratorFromList>().AsSingle();
            Container.BindInterfacesTo<GlobalSceneryService>().AsSingle();
            Container.Bind<IBundleService>().To<BundleService>().AsSingle();
        }
    }
}
