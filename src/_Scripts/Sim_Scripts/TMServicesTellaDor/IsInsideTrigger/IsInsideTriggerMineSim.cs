/*
 * Replaces the plane test with collider containment. Setup keeps the main vehicle model's
 * BoxColliders on the P_UserVehicle layer and the first BoxCollider under each scene trigger. A
 * query takes each vehicle box's four corners at centre height, maps them into the trigger box's
 * local space and checks them against its XZ extent, with height unlimited. Every vehicle collider
 * must pass. Trailers take no part, since neither the trailer setup nor the corner update of the
 * base class runs here.
 */
using System.Collections.Generic;
using System.Linq;
using MojoSharp.SmartObjects;
using TellaDor.Vehicles;
using UnityEngine;

public class IsInsideTriggerMineSim : IsInsideTriggerAutomotive
{
    private readonly Dictionary<string, BoxCollider> triggerColliders = new Dictionary<string, BoxCollider>();
    private List<BoxCollider> uvColliders;

    protected override void SetUserVehicleInitInfo()
    {
        // LayerMask.NameToLayer returns -1 when the layer is not defined, in which case no
        // collider matches.
        uvColliders = vehicleService.MainVehicle.Model3D.GetComponentsInChildren<BoxCollider>()
                                               .Where(boxCollider => boxCollider.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle"))
                                               .ToList();
        foreach (var trigger in _sceneTriggers)
        {
            triggerColliders[trigger.Key] = trigger.Value.GetComponentInChildren<BoxCollider>();
        }
    }

    public override bool IsInsideTrigger(string triggerName, string pallet = "")
    {
        // An unknown trigger name logs an error and returns false; an empty vehicle collider list
        // returns true for any known trigger.
        if (triggerColliders.TryGetValue(triggerName, out BoxCollider innerCollider))
        {
            foreach (var outercollider in uvColliders)
            {
                if (!IsContained(innerCollider, outercollider))
                    return false;
            }
            return true;
        }
        Debug.LogError($"TM script error: trying to access non-existent item '{triggerName}'.");
        return false;
    }

    /// <summary>
    /// As called, the first argument is the trigger collider and the second a vehicle collider, so
    /// the vehicle box's corners are tested against the trigger box.
    /// </summary>
    private bool IsContained(BoxCollider outerCollider, BoxCollider innerCollider)
    {
        foreach (var corner in GetBoxColliderBaseCorners(innerCollider))
        {
            var corner_local = outerCollider.transform.InverseTransformPoint(corner);
            // Bounds are built in the collider's local space with float.MaxValue height, so only x
            // and z decide; InverseTransformPoint already removes the transform's position,
            // rotation and scale.
            var bounds = new Bounds(outerCollider.center, new Vector3(outerCollider.size.x, float.MaxValue, outerCollider.size.z));
            if (!bounds.Contains(corner_local))
                return false;
        }
        return true;
    }

    private Vector3[] GetBoxColliderBaseCorners(BoxCollider collider)
    {
        var ret = new Vector3[4];
        var center = collider.center;
        // Corners use a y offset of zero, so they sit at the box centre's height, which the
        // height-free test ignores anyway.
        var sizeD2 = collider.size * .5f;
        ret[0] = collider.transform.TransformPoint(center + new Vector3(-sizeD2.x, 0, -sizeD2.z));
        ret[1] = collider.transform.TransformPoint(center + new Vector3(+sizeD2.x, 0, -sizeD2.z));
        ret[2] = collider.transform.TransformPoint(center + new Vector3(-sizeD2.x, 0, +sizeD2.z));
        ret[3] = collider.transform.TransformPoint(center + new Vector3(+sizeD2.x, 0, +sizeD2.z));
        return ret;
    }
}
