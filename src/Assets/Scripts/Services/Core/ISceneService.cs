namespace TellaDor.Services
{
    /// <summary>A service that lives in the exercise scene: ServicesLoaderPlugin initializes it in the bound order.</summary>
    public interface ISceneService : IService
    {
        void InitializeInScene(IExerciseConfiguration exerciseConfiguration);
        void FinalizeInScene();
        void OnExerciseEndInScene();
    }
}
