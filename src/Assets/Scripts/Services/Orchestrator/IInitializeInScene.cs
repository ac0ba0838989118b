/// <summary>Something that the scene orchestrator initializes once the exercise is loaded.</summary>
public interface IInitializeInScene
{
    void InitializeInScene();
}
