/*
 * Draws a debug IMGUI panel whose buttons call the public camera service for external, driving and
 * free cameras. PI buttons pass PERSPECTIVE_POINT and PO buttons pass PROJECTION_OPTIONS. The top
 * toggle switches every button to BOTH_PI_AND_PO instead. The vehicle's 3D model comes from the
 * injected vehicle service, either at once if the service is ready or from its ready event. The
 * free camera buttons do nothing until that model is known.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;
using VehicleDynamics;

public class DebugPIButtons : MonoBehaviour
{
    public IAWSPIPOCameraService POCameraService;
    private IVehicleService _vehicleService;
    private GameObject vehicleGO;
    /// <summary>
    /// When true, each button applies its change to both PI and PO instead of only its own target.
    /// </summary>
    private bool clone = false;

    [Inject]
    private void ResolveDependencies(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        // If the service is ready, the model is read now. Otherwise the read waits for the ready
        // event.
        if (_vehicleService.IsServiceReady)
        {
            vehicleGO = _vehicleService.MainVehicle.Model3D;
        }
        else
        {
            _vehicleService.OnServiceReady += HandleOnServiceReady;
        }
    }

    private void HandleOnServiceReady(TellaDor.Services.IService service)
    {
       // Unsubscribing first makes the handler run only once, even if the service raises ready
       // again.
       _vehicleService.OnServiceReady -= HandleOnServiceReady;
        vehicleGO = _vehicleService.MainVehicle.Model3D;
    }
    void OnGUI()
    {
        // OnGUI runs for several events per frame, but GUI.Button returns true only for the click,
        // so each click flips the toggle once. The label shows the mode that is currently active.
        if (GUI.Button(new Rect(0, 0, 200, 32), clone? "Clone in PO": "None"))
        {
            clone = !clone;
        }
        if (GUI.Button(new Rect(0, 32, 200, 32), "Instructor PI"))
        {
            // "Next" calls step through the local or remote external cameras. "Change" calls
            // switch to the local or remote driving camera.
            POCameraService.NextLocalExternalCamera(clone? APPLY_ON_CAMERA.BOTH_PI_AND_PO:APPLY_ON_CAMERA.PERSPECTIVE_POINT);
        }

        if (GUI.Button(new Rect(0, 64, 200, 32), "Student PI"))
        {
            POCameraService.NextRemoteExternalCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PERSPECTIVE_POINT);
        }

        if (GUI.Button(new Rect(0, 96, 200, 32), "Driving PI"))
        {
            POCameraService.ChangeToLocalDrivingCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PERSPECTIVE_POINT);
        }

        // The remote ("Student") driving buttons sit in a second column at x 200, beside the local
        // ones.
        if (GUI.Button(new Rect(200, 96, 200, 32), "Driving Student PI"))
        {
            POCameraService.ChangeToRemoteDrivingCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PERSPECTIVE_POINT);
        }

        if (GUI.Button(new Rect(0, 128, 200, 32), "FreeCam PI"))
        {
            // The free camera needs the vehicle model as its subject, so clicks before the model
            // is known are ignored.
            if (vehicleGO != null)
            {
                POCameraService.ActivateFreeCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PERSPECTIVE_POINT, vehicleGO);
            }
        }

        if (GUI.Button(new Rect(0, 160, 200, 32), "Instructor PO"))
        {
            POCameraService.NextLocalExternalCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PROJECTION_OPTIONS);
        }
        if (GUI.Button(new Rect(0, 192, 200, 32), "Student PO"))
        {
            POCameraService.NextRemoteExternalCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PROJECTION_OPTIONS);
        }
        if (GUI.Button(new Rect(0, 218, 200, 32), "Driving PO"))
        {
            POCameraService.ChangeToLocalDrivingCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PROJECTION_OPTIONS);
        }
        if (GUI.Button(new Rect(200, 218, 200, 32), "Driving Student PO"))
        {
            POCameraService.ChangeToRemoteDrivingCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PROJECTION_OPTIONS);
        }
        if (GUI.Button(new Rect(0, 240, 200, 32), "FreeCam PO"))
        {
            if (vehicleGO != null)
            {
                POCameraService.ActivateFreeCamera(clone ? APPLY_ON_CAMERA.BOTH_PI_AND_PO : APPLY_ON_CAMERA.PROJECTION_OPTIONS, vehicleGO);
            }
        }
    }
}
