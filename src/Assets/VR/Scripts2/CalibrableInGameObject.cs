/*
 * Lets the user reposition a calibrable object in VR with a hand controller and save the result.
 * Start turns on base-station debugging and records the Wheel's calibrated pose from the VR
 * service and the model's default pose from a prefab; OnEnable polls for controllers. While VR is
 * active, the performance debugger is inactive and a controller exists, Update reads the first
 * controller. Its trigger, touchpad or B/Y starts CalibrateIngame, which moves and rotates the
 * object while held and writes every calibrable object's pose to a file on release. App-menu or
 * A/X alternates between restoring the file pose and the model default.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public class CalibrableInGameObject : MonoBehaviour
{
    public CalibrableObject _calibrableObject;
    


    /// <summary>
    /// Supplies the model default pose stored in _originInModel. Without it, Start logs an error
    /// and the default restore does nothing.
    /// </summary>
    public GameObject _prefabForDefaultPosInModel;

    private CalibrableInGameObject.CalibrationOrigin _startingOriginFromFile;
    private CalibrableInGameObject.CalibrationOriginInModel _originInModel;

    public const char SEPARATOR = ';';

    private ControllerChecker activeController;
    List<ControllerChecker> controllers = new List<ControllerChecker>();

    private bool _isDetecting;

    private bool _isCalibrating;
    private bool _isMoving;
    private bool _isRotating;

    private CalibrableInGameObject.CalibrationOrigin _originPosition;

    private IEnumerator _calibrationCoroutine;

    /// <summary>
    /// False sends the next restore to the file pose and true sends it to the model default; the
    /// calibration loop resets it to false each frame.
    /// </summary>
    private bool _firstRestore;

    private GameObject _debuggerWindow;
    private QP.PerformanceDebugger.Windows.PerformanceDebuggerManager _performanceVrDebugger;

    //Manage basestation enabling
    [Inject] private TellaDor.Services.VR.IGlobalVRService globalVrService;
    private bool _VRServiceInitialized;

    public void Start()
    {
        StartDetecting();
        if (globalVrService!=null && globalVrService.IsVR())
        {
            _VRServiceInitialized = true;
        }

        // Uses the Wheel piece's calibration whatever piece _calibrableObject is.
        _startingOriginFromFile = new CalibrableInGameObject.CalibrationOrigin(_calibrableObject, globalVrService.GetCalibratedPosition(CalibrableObject.CalibrablePiece.Wheel), Quaternion.Euler(globalVrService.GetCalibratedRotation(CalibrableObject.CalibrablePiece.Wheel)));
        if (_prefabForDefaultPosInModel != null)
        {
            _originInModel = new CalibrableInGameObject.CalibrationOriginInModel(_prefabForDefaultPosInModel, _prefabForDefaultPosInModel.transform.localPosition, _prefabForDefaultPosInModel.transform.localRotation);
        }
        else {
            Debug.LogError("No game object attached. Attached the game object to be moved in the scene");
        }

        _performanceVrDebugger = FindObjectOfType<QP.PerformanceDebugger.Windows.PerformanceDebuggerManager>();
    }

    public void Update()
    {
        if (!_VRServiceInitialized)
        {
            return;
        }
        // No calibration input is handled while the performance debugger window is active.
        if (_performanceVrDebugger.isActiveAndEnabled)
            return;
        
        if (controllers.Count == 0)
        {
            return;
        }
        activeController = controllers?[0];
        if (activeController.triggerPressed || activeController.touchpadPressed||activeController.BorYPressed)
        {
                // The flag stays true through the coroutine's 2-second abort waits, so held
                // buttons cannot restart it meanwhile.
                if (!_isCalibrating)
                {
                    StartCalibration(CalibrableObject.CalibrablePiece.Wheel);
                }
        }

        if (activeController.appmenuPressedDown||activeController.AorXPressedDown)
        {
                // The first press restores the file pose. The next press, once that succeeded,
                // restores the model default, and so on alternately.
                if (!_firstRestore)
                {
                    RestoreToPrevCalibration();
                    return;
                }

                RestoreToDefaultModelOrigin();
        }
    }

    public void OnEnable()
    {
        StopAllCoroutines();
        // Restarts controller polling each time the component is enabled.
        StartCoroutine(UpdateControllers());
    }

    private void StopDetecting()
    {
        _isDetecting = false;

        globalVrService.DebugBaseStations(false);
    }

    private IEnumerator CalibrateIngame(CalibrableObject.CalibrablePiece piece)
    {
        CalibrableObject calibrableObject = this._calibrableObject;
        if (calibrableObject == null)
        {
            yield return new WaitForSeconds(2f);
            StopCalibration();
            yield break;
        }
        // Needs exactly one detected controller; each failed check waits 2 seconds and then ends
        // calibration.
        if (controllers.Count != 1)
        {
            yield return new WaitForSeconds(2f);
            StopCalibration();
            yield break;
        }
        if (activeController == null)
        {
            yield return new WaitForSeconds(2f);
            StopCalibration();
            yield break;
        }
        _originPosition = new CalibrableInGameObject.CalibrationOrigin(calibrableObject, calibrableObject.transform.position, calibrableObject.transform.rotation);
        Vector3 objectInitPos = default(Vector3);
        Vector3 controllerInitPos = default(Vector3);
        Vector3 objectInitRot = default(Vector3);
        Vector3 controllerInitRot = default(Vector3);
        // Runs one pass per frame until all buttons are released or the controller is lost.
        while (this._isCalibrating && this.activeController != null)
        {
            // On press, the controller's and object's starting positions are captured, so movement
            // is applied as a delta from them.
            if (!this._isMoving && this.activeController.triggerPressed)
            {
                controllerInitPos = this.activeController.transform.position;
                objectInitPos = calibrableObject.transform.position;
                this._isMoving = true;
            }
            if (!this._isRotating)
            {
                if (this.activeController.touchpadPressed || this.activeController.BorYPressed)
                {
                    controllerInitRot = this.activeController.transform.rotation.eulerAngles;
                    objectInitRot = calibrableObject.transform.rotation.eulerAngles;
                    this._isRotating = true;
                }
            }
            // A 1 marks a locked axis. For example, a controller move of (0.1, 0.2, 0.3) with only
            // Y locked gives scale (0,1,0), block (0,0.2,0) and a net move of (0.1, 0, 0.3).
            Vector3 notMoveX = new Vector3((calibrableObject.LockTranslateX ? 1f : 0f), (calibrableObject.LockTranslateY ? 1f : 0f), (calibrableObject.LockTranslateZ ? 1f : 0f));
            Vector3 notMoveXInBlock = new Vector3((calibrableObject.LockRotateX ? 1f : 0f), (calibrableObject.LockRotateY ? 1f : 0f), (calibrableObject.LockRotateZ ? 1f : 0f));
            if (this.activeController.triggerPressed)
            {
                Vector3 posDiff = this.activeController.transform.position - controllerInitPos;
                Vector3 block = Vector3.Scale(posDiff, notMoveX);
                // World position is set here, while SaveCalibration writes local values.
                calibrableObject.transform.position = objectInitPos + posDiff - block;
            }
            else
            {
                this._isMoving = false;
            }
            if (activeController.touchpadPressed || activeController.BorYPressed)
            {
                // Rotation works the same way on Euler angles, relative to the angles captured at
                // press.
                Vector3 rotDiff = this.activeController.transform.rotation.eulerAngles - controllerInitRot;
                Vector3 block2 = Vector3.Scale(rotDiff, notMoveXInBlock);
                calibrableObject.transform.rotation = Quaternion.Euler(objectInitRot + rotDiff - block2);
            }
            else
            {
                this._isRotating = false;
            }

            // Releasing every button saves immediately and ends the loop on the next pass.
            if ( !this.activeController.triggerPressed && !this.activeController.touchpadPressed && !this.activeController.BorYPressed)
            {
                this._isCalibrating = false;
                this.SaveCalibration();
            }
            // Any calibration pass makes the next restore go back to the file pose.
            _firstRestore = false;
            yield return null;
        }
        StopCalibration();
        yield break;
    }
    private void StartCalibration(CalibrableObject.CalibrablePiece piece)
    {
        _isCalibrating = true;
        _calibrationCoroutine = this.CalibrateIngame(piece);
        StartCoroutine(_calibrationCoroutine);
    }

    private void StartDetecting()
    {
        _isDetecting = true;
        globalVrService.DebugBaseStations(true);
    }

    private void StopCalibration()
    {
        _isCalibrating = false;
        // Also called from inside the coroutine when its loop ends.
        StopCoroutine(_calibrationCoroutine);
    }

    private IEnumerator UpdateControllers()
    {
        // The list is not refreshed here once it is non-empty, so controllers that appear later
        // are not picked up.
        while (controllers.Count == 0)
        {
            // Searching only happens while detecting, which Start switches on and OnDestroy
            // switches off.
            if (_isDetecting)
            {
                //Controllers are the only objects with this behaviour, so all of them are found at once instead of searching recursively
                controllers = FindObjectsOfType<ControllerChecker>().ToList<ControllerChecker>();
            }

            yield return new WaitForSeconds(0.5f);
        };

        yield break;

    }

    private void SaveCalibration()
    {
        CalibrableObject[] calibrableObjectsInScene = FindObjectsOfType<CalibrableObject>();
        // Overwrites the file each time, in the Temp folder beside the data folder's parent.
        using (StreamWriter streamWriter = new StreamWriter(Application.dataPath + "/../Temp/calibration.vrc", false))
        {
            foreach (CalibrableObject calibrableObject in calibrableObjectsInScene)
            {
                // Writes one line per object: the piece as an int, local position x;y;z, then
                // local Euler x;y;z. Floats use the current culture's format.
                string text = (int)calibrableObject.piece + ";" + calibrableObject.transform.localPosition.x.ToString() + ";" + calibrableObject.transform.localPosition.y.ToString() + ";" + calibrableObject.transform.localPosition.z.ToString() + ";" + calibrableObject.transform.localRotation.eulerAngles.x.ToString() + ";" + calibrableObject.transform.localRotation.eulerAngles.y.ToString() + ";" + calibrableObject.transform.localRotation.eulerAngles.z.ToString();
                streamWriter.WriteLine(text);
            }
        }
    }

    private void RestoreToPrevCalibration()
    {
        // Skips the restore when the stored origin equals an all-default struct.
        if (!(_startingOriginFromFile.Equals(default(CalibrationOrigin))))
        {
            _calibrableObject.transform.localPosition = _startingOriginFromFile.originalPos;
            _calibrableObject.transform.localRotation = _startingOriginFromFile.originalRot;
            _firstRestore = true;

        }
    }

    private void RestoreToDefaultModelOrigin()
    {
        if (!(_originInModel.Equals(default(CalibrationOriginInModel))))
        {
            _calibrableObject.transform.localPosition = _originInModel.pos;
            _calibrableObject.transform.localRotation = _originInModel.rot;
            _firstRestore = false;
        }
    }

    public void OnDestroy()
    {
        StopAllCoroutines();
        StopDetecting();
        StopCalibration();
    }

    /// <summary>
    /// A pose captured for a calibrable object, used both for the file pose and for the pose at
    /// calibration start.
    /// </summary>
    private struct CalibrationOrigin
    {
        public CalibrableObject go;

        public Vector3 originalPos;

        public Quaternion originalRot;

        public CalibrationOrigin(CalibrableObject go, Vector3 opos, Quaternion orot)
        {
            this.go = go;
            this.originalPos = opos;
            this.originalRot = orot;
        }

    }

    /// <summary>
    /// The default pose taken from the prefab's local transform.
    /// </summary>
    private struct CalibrationOriginInModel
    {
        public GameObject prefab;

        public Vector3 pos;

        public Quaternion rot;

        public CalibrationOriginInModel(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            this.prefab = null;
            this.pos = pos;
            this.rot = rot;
        }

    }

}
