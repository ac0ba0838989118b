/*
 * Spawns a machine where the user clicks the minimap while holding left Control and left Shift.
 * The mouse position is shifted by a screen offset and checked against the minimap camera's rect.
 * It is then cast as a ray on the chosen layers, and the hit point goes to the spawner service.
 * Nothing happens until Initialize has run.
 */
using TellaDor.Services;
using UnityEngine;

public class MinimapSpawnUserOnClick : MonoBehaviour
{
    public LayerMask layerMask;

    IMiniMapService _minimapService;
    IVehicleSpawnerService _vehicleSpawnerService;
    Vector3 _offsetScreen;

    public void Initialize(IMiniMapService minimapService, IVehicleSpawnerService vehicleSpawnerService, IGUIService guiService)
    {
        _minimapService = minimapService;
        _vehicleSpawnerService = vehicleSpawnerService;
        // The offset is the last monitor's local x position.
        _offsetScreen = guiService.GetMonitors[guiService.GetMonitors.Count - 1].m_localPosition.x * Vector3.right;
    }

    void Update()
    {
        if (_minimapService == null || !Input.GetKey(KeyCode.LeftControl) || !Input.GetKey(KeyCode.LeftShift) || !Input.GetMouseButtonDown(0))
        {
            return;
        }

        Camera camera = _minimapService.MiniMap.MinimapCamera;
        Vector3 mousePosition = Input.mousePosition - _offsetScreen;
        if (camera.pixelRect.Contains(mousePosition) && Physics.Raycast(camera.ScreenPointToRay(mousePosition), out RaycastHit hit, Mathf.Infinity, layerMask))
        {
            Debug.Log("Minimap: the machine spawned at " + hit.point);
            _vehicleSpawnerService.NetRequestSpawnAt(hit.point, Quaternion.identity);
        }
    }
}
