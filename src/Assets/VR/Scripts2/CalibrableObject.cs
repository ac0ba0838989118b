/*
 * Places a calibrable vehicle part at its stored VR calibration. Once the scene VR service is
 * ready, the calibrated local position and rotation for this piece are applied; outside VR the
 * object is disabled. The lock flags are read by the in-game calibration tool to freeze axes.
 */
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services.VR;
using TellaDor.Services;

public class CalibrableObject : MonoBehaviour {
	public CalibrableObject.CalibrablePiece piece;

    private IGlobalVRService globalVrService;
    private ISceneVRService vrService;
    [Header("Locked degrees of freedom")]
    public bool LockTranslateX;

	public bool LockTranslateY;

	public bool LockTranslateZ;

	public bool LockRotateX;

	public bool LockRotateY;

	public bool LockRotateZ;

    [Inject]
    void OnInject(ISceneVRService vrService, IGlobalVRService globalVrService)
    {
        this.vrService = vrService;
        this.globalVrService = globalVrService;

        if (this.globalVrService.IsVR())
        {
            if (vrService.IsServiceReady)
            {
                OnVrReady(null);
            }
            else
            {
                vrService.OnServiceReady += OnVrReady;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnVrReady(IService service)
    {
        // A null service means the call came directly from OnInject, where no handler was
        // subscribed.
        if (service != null)
        {
            vrService.OnServiceReady -= OnVrReady;
        }
        Vector3 calibratedPosition = globalVrService.GetCalibratedPosition(piece);
        // Position and rotation are each applied only if the service did not return the sentinel.
        if (calibratedPosition != INVALID_POSITION)
        {
            transform.localPosition = calibratedPosition;
        }
        Vector3 calibratedRotation = globalVrService.GetCalibratedRotation(piece);
        if (calibratedRotation != INVALID_POSITION)
        {
            transform.localRotation = Quaternion.Euler(calibratedRotation);
        }
    }

    public void ApplyValue(Vector3 position)
    {
        this.transform.localPosition = position;
    }

    /// <summary>
    /// A sentinel value (5000, 5000, 5000) meaning a piece has no stored calibration.
    /// </summary>
    public static Vector3 INVALID_POSITION = new Vector3(5000f, 5000f, 5000f);

    /// <summary>
    /// Values are written to the calibration file as integers (Wheel = 0), so reordering members
    /// changes how saved files read.
    /// </summary>
    public enum CalibrablePiece
	{
        Wheel,
        Handlers,
		LeftThrone,
		RightThrone,
		ParkingBrake,
		Seat,
		PedalLevers,
		VehicleDashboard,
	}
}
