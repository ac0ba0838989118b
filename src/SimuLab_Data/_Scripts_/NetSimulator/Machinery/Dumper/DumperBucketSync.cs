/*
 * When a DumperDescriptor is present, registers the dumper's moving parts through
 * NetGameObjectUtils.AddNetChild: the dump axis, the telescopic cylinder's axis and link, and each
 * piston. It then removes itself.
 */
using UnityEngine;

internal class DumperBucketSync : NetAuthorityBehaviour
{
    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil
            .IsNotNull(GetComponent<DumperDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        DumperDescriptor dumperDescriptor = GetComponent<DumperDescriptor>();
        MachineryDescriptor.TelescopicCylinder telescopicCylinder = dumperDescriptor.telescopicCylinder;

        NetGameObjectUtils.AddNetChild(gameObject, dumperDescriptor.dumpAxis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, telescopicCylinder.axis.gameObject, true);
        NetGameObjectUtils.AddNetChild(gameObject, telescopicCylinder.link.gameObject, true);

        foreach (MachineryDescriptor.Piston p in telescopicCylinder.pistons)
            NetGameObjectUtils.AddNetChild(gameObject, p.t.gameObject, true);
    }

    protected override void DefaultConfiguration()
    {
        // This component holds no state to sync, so it is destroyed at once with
        // allowDestroyingAssets true.
        DestroyImmediate(this, true);
    }
}
