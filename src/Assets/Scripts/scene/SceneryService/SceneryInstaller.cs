using Zenject;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// Binds, for the exercise scene's context, the scenery: the scenery service with the scenes' data (the settings of
    /// each scenery) that it writes in the configuration.
    /// </summary>
    public class SceneryInstaller : SMKMonoInstaller
    {
        public ScenesDataSetting scenesDataSetting;

        public override void InstallBindings()
        {
            Container.BindInstance(scenesDataSetting);
            Container.BindInterfacesTo<SceneryService>().AsSingle();
        }
    }
}
