/*
 * Test client that creates a driving camera when injected. It then offers two IMGUI buttons: one
 * steps to the next scene pivot and one switches to smooth follow of the target object.
 */
using AWSCamera = TellaDor.Services.AWSCamera;
using TellaDor.Services.AWSCamera;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class TestFacadeClient : MonoBehaviour
{
    IAWSCameraService cameraService;
    LogicCameraSetting[] camsettings;
    public GameObject target;
    // Use this for initialization
    [Inject]
    void Resolve(IAWSCameraService fac, LogicCameraSetting[] camset, IExerciseConfiguration exercise)
    {
        cameraService = fac;
        // Needs at least one injected camera setting, because index 0 is read. The interface is
        // cast to the concrete AWSCameraService to reach CreateDrivingCamera.
        camsettings = camset;
        ((AWSCameraService)(object)cameraService).CreateDrivingCamera(camsettings[0], new CamParams(exercise));

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 128, 32), "Next Scene Camera"))
        {
            cameraService.NextPivot(AWSCamera.PIVOT_TYPE.SCENE);

        }

        if (GUI.Button(new Rect(0, 35, 128, 32), "Smooth follow"))
        {
            cameraService.ChangeBehaviour(CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, target);

        }
    }
}
