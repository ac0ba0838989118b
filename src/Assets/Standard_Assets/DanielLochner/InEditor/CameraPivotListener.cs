/*
 * Keeps a UI label and number panel in step with the camera service's pivot changes for one chosen
 * logic camera type. It subscribes once injected and unsubscribes on destroy, which keeps the
 * service from calling a destroyed listener.
 */
using AWSCamera = TellaDor.Services.AWSCamera;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CameraPivotListener : MonoBehaviour
{
    public LOGIC_CAMERAS LogicCameraType;
    public Text labelCameraId;
    public GameObject camNumberPanel;

    private IAWSCameraService _cameraService;
    private ILocalizationService _localizationService;

    #region DependencyInjection
    [Inject]
    void Resolve(IAWSCameraService cameraService, ILocalizationService localizationService)
    {
        _cameraService = cameraService;
        _localizationService = localizationService;

        _cameraService.OnCameraPivotChanged += HandleOnCameraPivotChanged;
    }
    #endregion
        
    void HandleOnCameraPivotChanged(ILogicCamera logicCamera, AWSCamera.Pivot pivot, AWSCamera.PIVOT_TYPE type)
    {
        if (pivot == null)
        {
            // A null pivot clears the label on every listener, whatever its camera type, and
            // leaves the panel's visibility as it was.
            labelCameraId.text = string.Empty;
            return;
        }


        if(LogicCameraType == logicCamera.Setting.CameraType)
        {
            // Only external pivots on the matching camera show their number. Any other pivot type
            // on that camera clears the label and hides the panel.
            if (type == AWSCamera.PIVOT_TYPE.EXTERNAL && pivot != null)
            {
                // The pivot id is trimmed and used as a localization key, so the label shows
                // translated text rather than the raw id.
                labelCameraId.text = _localizationService.Get(pivot.Id.Trim());
                camNumberPanel.SetActive(true);
            }
            else
            {
                labelCameraId.text = string.Empty;
                camNumberPanel.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        if (ObjectUtil.IsNotNull(_cameraService))
        {
            _cameraService.OnCameraPivotChanged -= HandleOnCameraPivotChanged;
        }
    }
}
