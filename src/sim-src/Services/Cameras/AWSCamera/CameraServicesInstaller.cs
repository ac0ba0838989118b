/*
 * Registers the camera services in the dependency container. The camera templates, the settings
 * and behaviour data arrays, the camera system and the pivot handler are always bound. The logic
 * camera factory and a camera service are bound only outside training-manager mode, with the
 * service chosen by mode: instructor, replay or plain driving.
 */
using TellaDor.Services.AWSCamera;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class CameraServicesInstaller : SMKMonoInstaller
    {
        public GameObject LogicCameraTemplate;
        public GameObject EnvironmentCameraTemplate;
        public GameObject GlobalCameraTemplate;
        public GameObject PassengerCameraTemplate;
        public VehicleCameraSettings CameraSettings;

        public override void InstallBindings()
        {
            // The training manager's scene makes its logic cameras and their service itself (TrainingManagerCameraInstaller)
            bool ownService = !SimMode.IsTrainingManagerMode();
            if (ownService)
            {
                Container.BindIFactory<LogicCameraSetting, CamParams, ILogicCamera>().FromFactory<LogicCameraFactory>();
                // The template goes only to the factory, while the other templates below are told
                // apart by id, so a plain GameObject injected elsewhere does not get it.
                Container.BindInstance(LogicCameraTemplate).WhenInjectedInto<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>();
            }

            Container.BindInstance(EnvironmentCameraTemplate).WithId("environmentCameraTemplate");
            Container.BindInstance(GlobalCameraTemplate).WithId("globalCameraTemplate");
            Container.BindInstance(PassengerCameraTemplate).WithId("passengerCameraTemplate");

            // ToArray copies the lists, so changes to the settings asset after binding do not
            // reach the injected arrays.
            Container.BindInstance(CameraSettings.CameraSettings.ToArray());
            Container.BindInstance(CameraSettings.BehaviourData.ToArray());
            Container.Bind<IAWSCameraSystem>().To<AWSCameraSystem>().AsSingle();
            Container.Bind<PivotHandler>().AsSingle();
            if (!ownService)
            {
                return;
            }

            // The instructor's station has the instructor's and observer's views; a replay's views follow the replayed machine
            if (SimMode.IsInstructorMode())
            {
                Container.BindInterfacesTo<AWSPIPOCameraService>().AsSingle();
            }
            else if (SimMode.IsReplayMode())
            {
                Container.BindInterfacesTo<AWSReplayCameraService>().AsSingle();
            }
            else
            {
                Container.BindInterfacesTo<AWSCameraService>().AsSingle();
            }
        }
    }
}
