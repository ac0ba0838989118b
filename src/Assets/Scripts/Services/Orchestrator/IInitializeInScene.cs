/// <summary>
/// Implemented by objects passed to IOrchestrator.SubscribeInitializeInScene, which do their scene
/// setup in InitializeInScene.
/// </summary>
public interface IInitializeInScene
{
    void InitializeInScene();
}
