/*
 * The plain camera service, reporting its own namespace-qualified type name as its service name.
 */
namespace TellaDor.Services
{
    public class TrainingManagerEditorCameraService : AWSCameraService
    {
        public override string ServiceName
        {
            get { return typeof(TrainingManagerEditorCameraService).ToString(); }
        }
    }
}
