namespace TellaDor.Services
{
    /// <summary>
    /// The camera of the training manager's editor: the training manager's scene makes its own logic cameras
    /// (TrainingManagerCameraInstaller) and looks at the scenario's machine as the trainee does.
    /// </summary>
    public class TrainingManagerEditorCameraService : AWSCameraService
    {
        public override string ServiceName
        {
            get { return typeof(TrainingManagerEditorCameraService).ToString(); }
        }
    }
}
