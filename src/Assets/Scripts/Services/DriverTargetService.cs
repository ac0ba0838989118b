namespace TellaDor.Services
{
    // The driver's targets of the exercise (the pedals' and the speedometer's ranges) and the points kept; no file of
    // the program sets a target, so none changes and the driver keeps the points of the start.
    public class DriverTargetService : IDriverTargetService
    {
        public enum TargetKey
        {
            Speedometer,
            Accelerator,
            Clutch,
            Brake,
        }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event System.Action<TargetKey, ITargetValue> OnTargetChange;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public int MaxPoints { get; private set; }

        public int CurrentPoints { get; private set; }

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
