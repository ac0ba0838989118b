/*
 * Test installer that binds the camera system parts directly. It binds the logic camera factory
 * with its template prefab, single AWSCameraSystem and PivotHandler bindings, and the
 * inspector-assigned settings, behaviour data and layer arrays as injectable instances.
 */
using AWSCamera = TellaDor.Services.AWSCamera;
using TellaDor.Services;
using UnityEngine;
using Zenject ;

public class TestAWSCameraInstaller : MonoInstaller
{
    public LogicCameraSetting[] CameraSettings;

    public AWSCamera.SmoothFollowCameraBehaviourData smoothFollowCameraBehaviourData;
    public AWSCamera.OrbitBehaviourData orbitBehaviourData;
    public AWSCamera.FreeBehaviourData freeBehaviourData;

    public GameObject logicCameraTemplate;
    public LogicCameraLayer[] TestChangeLayers;

    public override void InstallBindings()
    {
        Container.BindIFactory<LogicCameraSetting, CamParams, ILogicCamera>()
            .FromFactory<LogicCameraFactory>();
        
        // The template prefab can be injected only into the logic camera factory.
        Container.BindInstance(logicCameraTemplate).WhenInjectedInto<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>();

        // Set Actual Service Type On Zenject Bindings
        Container.Bind<IAWSCameraSystem>().To<AWSCameraSystem>().AsSingle();

        // Bound as an array instance, so consumers can inject LogicCameraSetting[] directly, as
        // TestFacadeClient's Resolve does.
        Container.BindInstance(CameraSettings);

        Container.Bind<PivotHandler>().AsSingle();
        Container.Bind<AWSCameraSystem>().AsSingle();

        Container.BindInstance(smoothFollowCameraBehaviourData);
        Container.BindInstance(orbitBehaviourData);
        Container.BindInstance(freeBehaviourData);

        // Only one LogicCameraLayer[] binding exists, so every request for that array type
        // receives this test set.
        Container.BindInstance(TestChangeLayers);
    }
}
