/*
 * Scene service that returns a scenery setting of the requested type.
 */
namespace TellaDor.Services.SceneryService
{
    public interface ISceneryService : ISceneService
    {
        T GetSetting<T>();
    }
}
