namespace TellaDor.Services.Orchestrator
{
    /// <summary>
    /// Binds, for the project context, the global orchestrator and the global services that the scene orchestrator's
    /// plugins load the scenes with.
    /// </summary>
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
