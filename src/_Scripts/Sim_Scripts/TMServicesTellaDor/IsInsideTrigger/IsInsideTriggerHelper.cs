/*
 * Base for the inside-trigger checks. It collects every SmartTrigger among the MojoSharp context's
 * scene objects. For each, it builds four vertical planes bounding the trigger's BoxCollider
 * footprint around the trigger's parent object. Subclasses test against these planes or use the
 * trigger map directly.
 */
using System.Collections.Generic;
using System.Linq;
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class IsInsideTriggerHelper
{
    [Inject]
    protected TrainingManagerSceneService tmSceneService;
    [Inject]
    protected IOrchestrator orchestrator;
    [Inject]
    protected IVehicleService vehicleService;

    /// <summary>
    /// Keyed by scene object name, as in the context's scene objects.
    /// </summary>
    protected Dictionary<string, SmartTrigger> _sceneTriggers = new Dictionary<string, SmartTrigger>();
    /// <summary>
    /// Four planes per trigger, in order north, east, south, west, each facing inward.
    /// </summary>
    protected Dictionary<string, Plane[]> _sceneTriggerPlanes = new Dictionary<string, Plane[]>();

    protected void SetTriggerInitInfo(MojoSharp.Context.Context context)
    {
        // The trigger map is replaced on each call, while plane entries are only overwritten for
        // names still present.
        _sceneTriggers = context.getSceneObjects
                                .Where(element => element.Value is SmartTrigger)
                                .ToDictionary(dict => dict.Key, dict => (SmartTrigger)dict.Value);

        foreach (var trigger in _sceneTriggers.Keys)
        {
            _sceneTriggerPlanes[trigger] = GetverticalDelimiterPlanes(trigger);
        }
    }

    /// <summary>
    /// Multiplying by the sign makes each component non-negative; Mathf.Sign returns 1 for zero, so
    /// zero stays zero.
    /// </summary>
    private void Abs(ref Vector3 vec)
    {
        vec.x *= Mathf.Sign(vec.x);
        vec.y *= Mathf.Sign(vec.y);
        vec.z *= Mathf.Sign(vec.z);
    }

    private Plane[] GetverticalDelimiterPlanes(string triggerName)
    {   
        GameObject parent = _sceneTriggers[triggerName].ParentObject;

        Plane[] planes = new Plane[4];

        // Size comes from the collider on the trigger's own object, while the centre and axes come
        // from the parent transform; the collider's center offset and the transform's scale are
        // not applied.
        Vector3 boxColliderSize = _sceneTriggers[triggerName].gameObject.GetComponent<BoxCollider>().size;
        Abs(ref boxColliderSize);
        Vector3 position = parent.transform.position;
        Vector3 northP = position + parent.transform.forward * boxColliderSize.z / 2;
        Vector3 southP = position - parent.transform.forward * boxColliderSize.z / 2;
        Vector3 eastP = position + parent.transform.right * boxColliderSize.x / 2;
        Vector3 westP = position - parent.transform.right * boxColliderSize.x / 2;

        // Each normal points inward: a box 10 deep puts the north plane 5 ahead of the centre,
        // facing back, so points nearer the centre lie on its positive side.
        planes[0] = new Plane(-parent.transform.forward, northP);
        planes[1] = new Plane(-parent.transform.right, eastP);
        planes[2] = new Plane(parent.transform.forward, southP);
        planes[3] = new Plane(parent.transform.right, westP);

        return planes;
    }

    private void DrawTriggersRaysAndLines(Vector3 northPoint, Vector3 southPoint, Vector3 eastPoint, Vector3 westPoint, Vector3 dir1, Vector3 dir2)
    {
        Debug.DrawRay(northPoint, dir1, Color.red, 200);
        Debug.DrawRay(eastPoint, dir2, Color.blue, 200);
        Debug.DrawLine(northPoint, southPoint, Color.red);
        Debug.DrawLine(eastPoint, westPoint, Color.blue);
    }
}
