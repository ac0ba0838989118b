/*
 * Network behaviour added only where an AlgoryxRigidBodies component exists, with a send rate of
 * 0. On the first Update where the base's authorized flag is true, a peer without authority
 * switches those bodies to network-driven physics; a peer with authority leaves them unchanged.
 */
using AGXUnity.Collide;
using UnityEngine.Networking;
using VehicleDynamics.AGX;

public class RigidBodiesNetBehaviour : NetAuthorityBehaviour
{
    #region Attributes and Properties
    private AlgoryxRigidBodies algoryxRigidBodies;

    private bool initialized;
    #endregion
    #region Functions
    private void Update()
    {
        // The check runs once: after authorized becomes true, initialized is set and every later
        // frame returns at once, whether or not this peer has authority.
        if (initialized)  { return; }
        if (!authorized)  { return; }

        initialized = true;

        if (hasAuthority) { return; }

        this.SetAGXPhysics(false);
    }

    private void SetAGXPhysics(bool state)
    {
        if (algoryxRigidBodies.IsNull()) { algoryxRigidBodies = GetComponent<AlgoryxRigidBodies>(); }
        algoryxRigidBodies.SetNetPhysics();
    }

    #region Overrides
    protected override void AddBehaviourToGameObject()
    {
    }

    protected override bool ShouldAddBehaviour()
    {
        algoryxRigidBodies = GetComponent<AlgoryxRigidBodies>();

        return algoryxRigidBodies.IsNotNull();
    }

    protected override void DefaultConfiguration()
    {
        this.sendRate = 0;
    }

    private void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = default;

        // flag stays false, so the result is just the base's.
        bool flag2 = base.OnSerialize(writer, forceAll);

        return ((flag ? 1 : 0) | (flag2 ? 1 : 0)) != 0;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    public override void PreStartClient()
    {
        base.PreStartClient();
    }
    #endregion
    #endregion
}
