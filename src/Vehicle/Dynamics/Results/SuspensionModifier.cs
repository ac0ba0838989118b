/*
 * Re-adjusts the vehicle's dynamic suspensions after its cargo load changes. When enabled, Setup
 * marks each VPDynamicSuspension to ignore engine state, adds a Timing component, and subscribes
 * to OnLoadChanged. Each change then runs a coroutine that calls AdjustNow on every suspension at
 * 2 and 4 seconds.
 */
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

[System.Serializable]
public class SuspensionModifier
{
    public bool enabled = true;

    private VehicleBase vehicleBase;
    private ICargo cargo;

    private VPDynamicSuspension[] dynamicSuspensions;
    private Timing timing;

    /// <summary>
    /// The suspensions are gathered even when disabled. The early return leaves cargo null, so
    /// IsReady stays false and UpdateSuspension does nothing.
    /// </summary>
    public void Setup(VehicleBase vehicle, ICargo cargoQuery)
    {    
        vehicleBase = vehicle;

        dynamicSuspensions = vehicle.GetComponentsInChildren<VPDynamicSuspension>();

        if (!enabled)
        {
            return;
        }

        foreach (VPDynamicSuspension dynamicSuspension in dynamicSuspensions)
        {
            dynamicSuspension.ignoreEngineState = true;
        }

        timing = vehicleBase.gameObject.AddComponent<Timing>();
        SetLoad(cargoQuery);
    }

    private void SetLoad(ICargo cargoQuery)
    {
        cargo = cargoQuery;

        // Calling Setup again adds a second subscription, which starts two coroutines per load
        // change.
        cargo.OnLoadChanged += UpdateSuspension;
    }

    public void UpdateSuspension()
    {
        if (!IsReady())
        {
            return;
        }

        // Each call starts a new coroutine, so changes in quick succession produce overlapping
        // adjustment runs.
        timing.StartCoroutine(Co_UpdateSuspensionWait());
    }
    
    private IEnumerator<WaitForSeconds> Co_UpdateSuspensionWait()
    {
        yield return new WaitForSeconds(2);

        foreach (VPDynamicSuspension dynamicSuspension in dynamicSuspensions)
        {
            dynamicSuspension.AdjustNow();
        }

        // Sometimes suspension doesn't update correctly, so we update it twice.

        yield return new WaitForSeconds(2);

        foreach (VPDynamicSuspension dynamicSuspension in dynamicSuspensions)
        {
            dynamicSuspension.AdjustNow();
        }
    }

    private bool IsReady()
    {
        // Checked at call time, so setting enabled to false later stops any further adjustments.
        return enabled && vehicleBase != null && cargo != null;
    }
}
