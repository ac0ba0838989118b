/*
 * Added when a HandlebarDescriptor is present. It stores the descriptor and registers the
 * handlebar object as a network child. DefaultConfiguration then removes the component with
 * DestroyImmediate.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MotorBikeHandlebarSync : NetAuthorityBehaviour
{
    public HandlebarDescriptor descriptor;

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(GetComponent<HandlebarDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        HandlebarDescriptor descr = GetComponent<HandlebarDescriptor>();
        descriptor = descr;

        NetGameObjectUtils.AddNetChild(gameObject, descriptor.handlebar.gameObject, true);
    }

    protected override void DefaultConfiguration()
    {
        DestroyImmediate(this, true);
    }
}
