/*
 * Scene-level VR service contract, adding nothing to ISceneService.
 */
namespace TellaDor.Services.VR
{
    public interface ISceneVRService : ISceneService
    {
    }
}
