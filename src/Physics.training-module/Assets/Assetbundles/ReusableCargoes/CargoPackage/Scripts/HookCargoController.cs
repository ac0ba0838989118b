/*
 * HookControl switches between hooking and releasing. With no cargo, it takes the first cargo
 * whose trigger bounds contain the hook point and records the hook's offset from that cargo. With
 * a cargo, it checks whether the cargo's base lies in a download zone, reports the attempt and
 * only then releases. Update keeps the hooked cargo at the recorded offset, recolours every
 * cargo's trigger mesh by whether the hook is inside it, and highlights the zone that holds the
 * hooked cargo. Initialize must run first: until it sets the crane descriptor, both methods return
 * at once.
 */
using System;
using UnityEngine;

// The crane's hook: its button hooks the cargo whose trigger holds the hook, and lets it go inside a download zone
// only; the hooked cargo hangs under the hook by its ropes, on the ground while the hook is lower.
public class HookCargoController : MonoBehaviour, IHookCargoController
{
    public event Action<CraneCargoDescriptor> OnCargoHooked;
    public event Action OnCargoRelease;
    public event Action<bool> OnCargoReleaseAttempt;

    private ICraneControlComponent _crane;
    private CraneCargoDescriptor _cargo;
    /// <summary>
    /// Hook position minus cargo position at the moment of hooking; subtracting it from the hook
    /// each frame keeps the same relative placement.
    /// </summary>
    private Vector3 _cargoToHook;

    public CraneDescriptor CraneDescriptor { get; private set; }

    public float CurrentLoad => _cargo != null ? _cargo.Weight : 0f;

    public float CurrentLoadPercent => _crane != null ? _crane.CurrentLoadPercent : 0f;

    public void Initialize(CraneDescriptor craneDescriptor)
    {
        CraneDescriptor = craneDescriptor;
        _crane = GetComponentInParent<VehicleDynamics.IVehicle>().GetInteriorComponent<ICraneControlComponent>();
    }

    public void HookControl()
    {
        if (CraneDescriptor == null)
            return;
        if (_cargo == null)
        {
            // Only the first matching cargo in search order is hooked, even when the hook lies
            // inside several triggers.
            foreach (var cargo in FindObjectsOfType<CraneCargoDescriptor>())
                if (cargo.CargoTrigger.bounds.Contains(CraneDescriptor.Hook.position))
                {
                    _cargo = cargo;
                    _cargo.IsHooked = true;
                    _cargo.RopesGO.SetActive(true);
                    _cargoToHook = CraneDescriptor.Hook.position - _cargo.CargoTransform.position;
                    OnCargoHooked?.Invoke(_cargo);
                    return;
                }
            return;
        }
        // Listeners hear every release attempt, failed ones included, before any state changes.
        bool inZone = InDownloadZone(_cargo) != null;
        OnCargoReleaseAttempt?.Invoke(inZone);
        if (!inZone)
            return;
        _cargo.IsHooked = false;
        _cargo.RopesGO.SetActive(false);
        _cargo = null;
        OnCargoRelease?.Invoke();
    }

    private static DownloadCargoZoneDescriptor InDownloadZone(CraneCargoDescriptor cargo)
    {
        foreach (var zone in FindObjectsOfType<DownloadCargoZoneDescriptor>())
            if (zone.DownloadZoneCollider.bounds.Contains(cargo.Base.position))
                return zone;
        return null;
    }

    private void Update()
    {
        if (CraneDescriptor == null)
            return;
        if (_cargo != null)
        {
            Vector3 place = CraneDescriptor.Hook.position - _cargoToHook;
            // This is the cargo's height above its own base. For a cargo at y 3 with its base at y
            // 1 it is 2, so a hook target of y 0.5 is raised to y 2.
            float ground = _cargo.CargoTransform.position.y - _cargo.Base.position.y;
            _cargo.CargoTransform.position = new Vector3(place.x, Mathf.Max(ground, place.y), place.z);
        }
        foreach (var cargo in FindObjectsOfType<CraneCargoDescriptor>())
        {
            cargo.Height = cargo.Base.position.y;
            cargo.HookTriggerMesh.material.color = cargo.CargoTrigger.bounds.Contains(CraneDescriptor.Hook.position) ? cargo.HookInTriggerColor : cargo.TriggerDefaultColor;
        }
        foreach (var zone in FindObjectsOfType<DownloadCargoZoneDescriptor>())
            zone.SetHightlightMaterial(_cargo != null && InDownloadZone(_cargo) == zone);
    }
}
