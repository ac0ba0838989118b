/*
 * Registers fourteen excavator transforms through NetGameObjectUtils.AddNetChild when an
 * ExcavatorDescriptor is on the same object. It then removes the component, so this class does no
 * per-update sync.
 */
using UnityEngine;

public class ExcavatorTransformsSync : NetAuthorityBehaviour
{
    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil
            .IsNotNull(GetComponent<ExcavatorDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        ExcavatorDescriptor excavatorDescriptor = GetComponent<ExcavatorDescriptor>();

        // The boom and bucket cylinders each contribute three transforms: axis, piston and link.
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.boomCylinder.axis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.boomCylinder.piston.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.boomCylinder.link.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bucketCylinder.axis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bucketCylinder.piston.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bucketCylinder.link.gameObject, true);
        // The bellcrank adds four transforms: its axis, front, bucket axis and bucket link.
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bellcrank.axis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bellcrank.front.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bellcrank.bucketAxis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bellcrank.bucketLink.gameObject, true);

        // These are the main joint axes from swing to bucket; every descriptor reference used here
        // must be assigned, since reading .gameObject on an unassigned one throws.
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.swingAxis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.boomAxis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.armAxis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, excavatorDescriptor.bucketAxis.gameObject, true);
    }

    protected override void DefaultConfiguration()
    {
        // Destroyed right away with allowDestroyingAssets true; the work of this class ends with
        // the AddNetChild registrations.
        DestroyImmediate(this,true);
    }
}
