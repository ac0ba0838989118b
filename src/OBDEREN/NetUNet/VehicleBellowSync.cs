/*
 * Puts bellows parts under network sync: when the object has a BellowsDescriptor and a child named
 * "root", each direct child of root is added as a net child, and DefaultConfiguration then
 * destroys this component at once.
 */
using UnityEngine;
using UnityEngine.Networking;


public class VehicleBellowSync : NetAuthorityBehaviour
{
    protected override bool ShouldAddBehaviour()
    {
        BellowsDescriptor bellowsDescriptor = GetComponent<BellowsDescriptor>();
        Transform pipeParent = TransformUtils.FindChildByName(transform, "root");

        return !ObjectUtil.IsNull(bellowsDescriptor) && !ObjectUtil.IsNull(pipeParent);
    }

    protected override void AddBehaviourToGameObject()
    {
        foreach (Transform child in TransformUtils.FindChildByName(transform, "root"))
        {
            NetGameObjectUtils.AddNetChild(gameObject, child.gameObject, true);
        }
    }

    protected override void DefaultConfiguration()
    {
        DestroyImmediate(this, true);
    }
}
