namespace TellaDor.Services.VR
{
    /// <summary>The virtual reality of the exercise scene: it is ready once the scene's VR is set up.</summary>
    public interface ISceneVRService : ISceneService
    {
    }
}
