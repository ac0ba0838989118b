using TellaDor.Services.VR;

namespace TellaDor.Services
{
    // The head tracking: the VR headset tracks the trainee's head while the simulator runs in VR
    public class HeadTrackingService : IHeadTrackingService
    {
        private readonly IGlobalVRService globalVrService;

        public HeadTrackingService(IGlobalVRService globalVrService)
        {
            this.globalVrService = globalVrService;
        }

        public string ServiceName => GetType().Name;
        public bool IsServiceReady => globalVrService.IsVR();

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
    }
}
