namespace TellaDor.Services.SceneryService
{
    /// <summary>The exercise's scenery: it writes the scenery's settings in the configuration and hands them back.</summary>
    public interface ISceneryService : ISceneService
    {
        T GetSetting<T>();
    }
}
