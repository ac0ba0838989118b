/*
 * Counts a game object as a physics piece when it carries a VPPIntegration or an
 * AlgoryxInternalInterfaces component; remote physics configuration is left entirely to the base
 * class.
 */
using UnityEngine;
using VehicleDynamics.AGX;

public class AlgoryxNetworkPhysicsManager : NetworkPhysicsManager
{
    protected override void DoPhysicsConfiguration(GameObject remotePhysicsGo)
    {
        base.DoPhysicsConfiguration(remotePhysicsGo);
    }

    protected override bool IsPhysicsPiece(GameObject go)
    {
        return go.GetComponent<VPPIntegration>().IsNotNull() || go.GetComponent<AlgoryxInternalInterfaces>().IsNotNull();
    }
}
