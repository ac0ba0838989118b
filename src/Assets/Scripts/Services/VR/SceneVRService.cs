namespace TellaDor.Services.VR
{
    // The scene's VR: ready once the scene's services reach it, for the pieces that wait to be calibrated
    public class SceneVRService : ISceneVRService
    {
        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }
    }
}
