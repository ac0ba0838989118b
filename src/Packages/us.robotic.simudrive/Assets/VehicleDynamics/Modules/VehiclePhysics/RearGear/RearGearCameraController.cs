/*
 * Shows an environment camera, chosen by _rearCameraIndex, while reverse gear is selected, and
 * hides it when park or neutral is selected. In VR, Init destroys the component before subscribing
 * to anything. Otherwise it subscribes to presses of the reverse, parking and neutral gear
 * actions, all handled by OnRearGear, and waits for the camera service to be ready before picking
 * the camera and hiding it. Presses that arrive before that are ignored by the null check.
 * Shutdown removes the same subscriptions.
 */
using VehicleDynamics.ComponentBasedModel;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.VR;

public class RearGearCameraController : BaseVehicleComponent
{
    /// <summary>
    /// Index into the main logic camera's EnvironmentCameras list; it must be in range when the
    /// camera service becomes ready.
    /// </summary>
    [SerializeField] private int _rearCameraIndex = 0;

    GenericGearBox _gearbox;

    [Inject] private IAWSCameraService _cameraService;
    [Inject] private IInputService _input;
    [Inject] private IGlobalVRService _vrService;

    Camera _rearCamera;

    public override void InjectDependencies(IContainer container)
    {
        base.InjectDependencies(container);
        _gearbox = container.GetVehicleComponent<GenericGearBox>();
    }

    void OnRearGear(InputEventData obj)
    {
        if (_rearCamera != null)
        {
            // The pressed action decides the outcome: reverse shows the camera, parking or neutral
            // hides it. Other gears are not subscribed, so they leave the camera as it is.
            var isRearGear = obj.GetActionId() == (int)InputAction.TYPE.GearReverse;
            _rearCamera.gameObject.SetActive(isRearGear);
        }
    }

    public override void Init()
    {
        if (_vrService.IsVR())
        {
            Destroy(this);
            return;
        }

        _input.SubscribeButtonPressed(OnRearGear, (int)InputAction.TYPE.GearReverse);
        _input.SubscribeButtonPressed(OnRearGear, (int)InputAction.TYPE.GearParking);
        _input.SubscribeButtonPressed(OnRearGear,(int)InputAction.TYPE.GearNeutral);
        
        _cameraService.OnServiceReady += OnCameraServiceReady;
    }

    private void OnCameraServiceReady(IService service)
    {
        // The camera starts hidden, so it appears only after a reverse press.
        _rearCamera = _cameraService.MainLogicCamera.EnvironmentCameras[_rearCameraIndex];
        _rearCamera.gameObject.SetActive(false);
    }

    public override void Shutdown()
    {
        _input.UnsubscribeButtonPressed(OnRearGear, (int)InputAction.TYPE.GearReverse);
        _input.UnsubscribeButtonPressed(OnRearGear, (int)InputAction.TYPE.GearParking);
        _input.UnsubscribeButtonPressed(OnRearGear, (int)InputAction.TYPE.GearNeutral);

        _cameraService.OnServiceReady -= OnCameraServiceReady;
    }
}
