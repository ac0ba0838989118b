/*
 * Lets the user pick a new spot for their vehicle by Ctrl-clicking on the minimap. The click is
 * shifted into the minimap camera's screen and raycast onto the world, and the closest
 * non-pedestrian lane point supplies the heading. A confirmation popup is then shown, and the
 * vehicle spawner gets a network spawn request only when the user accepts. Initialize must run
 * first, and clicks are ignored until the traffic manager is cached, which happens at once or from
 * a one-shot OnServiceReady handler. RequestRelocateVehicle is public, so other code can reuse the
 * same popup flow with its own pose.
 */
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;

public class MinimapUserVehicleRelocation : MonoBehaviour
{
    public LayerMask layerMask;
    /// <summary>
    /// Written by CompareDistances during FindNearestPoint; together with _succesivePoint it gives
    /// the lane direction at the closest point.
    /// </summary>
    Vector3 _nearestPoint;
    Vector3 _succesivePoint;
    float _maxDistance = Mathf.Infinity;

    IMiniMapService _minimapService;
    ITrafficService _trafficService;
    IVehicleSpawnerService _vehicleSpawnerService;
    IGUIService _guiService;

    /// <summary>
    /// Gates Update until InitializeITs has cached the traffic manager.
    /// </summary>
    bool isScriptReady = false;

    Camera _camera;
    TSMainManager _iTSManager;

    Vector3 _offsetScreen;

    Vector3 _mousePosition;

    PopUpData _pdata;
    /// <summary>
    /// Holds the requested pose between showing the popup and CloseFunction receiving the user's
    /// answer.
    /// </summary>
    Vector3 _posRespawn;
    Quaternion _rotRespwn;

    public void Initialize(IMiniMapService minimapService, ITrafficService trafficService, IVehicleSpawnerService vehicleSpawnerService, IGUIService guiService)
    {
        _minimapService = minimapService;
        _trafficService = trafficService;
        _vehicleSpawnerService = vehicleSpawnerService;
        _guiService = guiService;

        GetOffsetScreen(guiService);
        InitializeCamera();
        InitPopupMessage();

        if (_trafficService.IsServiceReady)
        {
            InitializeITs();
            return;
        }

        _trafficService.OnServiceReady += OnTrafficServiceReady;
    }

    private void GetOffsetScreen(IGUIService guiService)
    {
        // Subtracting this horizontal offset from the mouse position maps a click on the second
        // monitor into the minimap camera's pixel space, e.g. mouse x 2000 with monitor x 1920
        // gives 80.
        _offsetScreen = guiService.GetMonitors[1].m_localPosition.x * Vector3.right;
    }

    private void InitializeITs()
    {
        _iTSManager = _trafficService.TsMainManager;

        isScriptReady = true;
    }

    private void InitializeCamera()
    {
        _camera = _minimapService.MiniMap.MinimapCamera;
    }

    private void OnTrafficServiceReady(IService service)
    {
        // Unsubscribes first, so the handler runs only once.
        _trafficService.OnServiceReady -= OnTrafficServiceReady;

        InitializeITs();
    }

    // Update is called once per frame
    void Update()
    {
        // Ctrl plus a left click fires this, and holding left Shift suppresses it.
        if (isScriptReady && Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButtonDown(0))
        {
            _mousePosition = Input.mousePosition - _offsetScreen;

            // Clicks outside the minimap camera's viewport rectangle are ignored.
            if (_camera.pixelRect.Contains(_mousePosition))
            {
                TryToRelocateUserVehicle(_mousePosition);
            }
        }
    }

    private void TryToRelocateUserVehicle(Vector3 mousePosition)
    {
        RaycastHit hit;

        Ray ray = _camera.ScreenPointToRay(mousePosition);

        if (Physics.Raycast(ray, out hit, _maxDistance, (int)layerMask))
        {
            string info = string.Empty;

            FindNearestPoint(hit.point, ref info);

            Vector3 direction = _succesivePoint - _nearestPoint;
            direction.Normalize();

            Quaternion rot = Quaternion.LookRotation(direction);
            // The vehicle is placed at the hit point itself; the lane contributes only the
            // heading.
            RequestRelocateVehicle(hit.point, rot, "Locution_2057");
        }
    }

    /// <summary>
    /// Scans every non-pedestrian lane for the candidate closest to the hit point. Candidates are
    /// each middle point paired with the next one (EndPoint after the last), StartingPoint paired
    /// with the first middle point, and EndPoint paired with the first connector's first middle
    /// point. Each lane is expected to have at least one middle point.
    /// </summary>
    private void FindNearestPoint(Vector3 ray, ref string info)
    {
        // The best distance so far starts fresh on each call.
        float distance2 = Mathf.Infinity;

        for (int i = 0; i < _iTSManager.lanes.Length; i++)
        {
            TSLaneInfo lane = _iTSManager.lanes[i];

            if (!IsAPedestrianLane(lane))
            {
                for (int j = 0; j < lane.middlePoints.Count; j++)
                {
                    float middlePointDistance = Vector3.Distance(lane.middlePoints[j], ray);

                    if (j < lane.middlePoints.Count - 1)
                    {
                        CompareDistances(middlePointDistance, ref distance2, lane.middlePoints[j], lane.middlePoints[j + 1]);
                    }
                    else
                    {
                        CompareDistances(middlePointDistance, ref distance2, lane.middlePoints[j], lane.EndPoint);
                    }
                }

                float startingPointDistance = Vector3.Distance(lane.StartingPoint, ray);
                CompareDistances(startingPointDistance, ref distance2, lane.StartingPoint, lane.middlePoints[0]);

                float endigPointDistance = Vector3.Distance(lane.EndPoint, ray);
                
                // The end point is a candidate only when the lane has a connector to take the
                // heading from.
                if(lane.connectors.Length > 0)
                    CompareDistances(endigPointDistance, ref distance2, lane.EndPoint, lane.connectors[0].middlePoints[0]);
            }
        }
    }

    private bool IsAPedestrianLane(TSLaneInfo lane)
    {
        // This is a flag test, so a lane whose types include Pedestrian counts as pedestrian even
        // if it also allows other vehicles.
        return (lane.vehicleType & TSLaneInfo.VehicleType.Pedestrian) > 0;
    }

    /// <summary>
    /// A candidate replaces the best pair only when it is strictly closer: d1 = 3 with d2 = 5
    /// stores p1 and p2 and sets d2 to 3, while d1 = 5 leaves the earlier match in place.
    /// </summary>
    void CompareDistances(float d1, ref float d2, Vector3 p1, Vector3 p2)
    {
        if (d1 < d2)
        {
            _nearestPoint = p1;
            _succesivePoint = p2;

            d2 = d1;
        }
    }

    private void InitPopupMessage()
    {
        // Created once and reused for every request; only the message changes per call.
        _pdata = ScriptableObject.CreateInstance<PopUpData>();
        _pdata.title = "Locution_0045";
        _pdata.closeAt = 5.0f;
        _pdata.hideScreenOnShow = false;
        _pdata.autoClose = true;
        _pdata.buttons = PopUpButtonMode.OK_AND_CANCEL;
        _pdata.defaultButtonSignal = PopUpButtonsSignals.CANCEL;
    }

    public void RequestRelocateVehicle(Vector3 pos, Quaternion rot, string message)
    {
        _posRespawn = pos;
        _rotRespwn = rot;

        _pdata.message = message;

        _guiService.ShowPopup(_pdata, "DefaultBlockPopupPrefab", CloseFunction);
    }

    /// <summary>
    /// ACCEPT sends the spawn request and returns false, CANCEL returns true, and any other signal
    /// returns false.
    /// </summary>
    bool CloseFunction(string val)
    {
        switch (val)
        {
            case PopUpButtonsSignals.ACCEPT:
                _vehicleSpawnerService.NetRequestSpawnAt(_posRespawn, _rotRespwn);
                break;
            case PopUpButtonsSignals.CANCEL:
                return true;
        }

        return false;
    }
}
