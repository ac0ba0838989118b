/*
 * Shift-clicking this minimap element asks to respawn the target vehicle at its current position,
 * turned around, through the relocation confirmation popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TellaDor.Services;
using Zenject;


[RequireComponent(typeof(EventTrigger))]
public class MinimapUserVehicleRotation : MonoBehaviour
{
    public EventTrigger trigger;
    public Transform Target;

    [Inject] IMiniMapService _miniMapService;

    void Start()
    {
        trigger = GetComponent<EventTrigger>();

        var pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        // The listener is attached in code, which is why an EventTrigger component is required.
        pointerDown.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
        trigger.triggers.Add(pointerDown);
    }

    public void OnPointerDownDelegate(PointerEventData data)
    {
        if (!Input.GetKey(KeyCode.LeftShift))
            return;

        Vector3 angles = Target.rotation.eulerAngles;
        // Adds 180 degrees about the vertical axis, e.g. a yaw of 30 becomes 210.
        angles = new Vector3(angles.x, angles.y + 180f, angles.z);
        _miniMapService.MinimapUserVehicleRelocation.RequestRelocateVehicle(Target.position, Quaternion.Euler(angles), "Locution_2058");
    }
}
