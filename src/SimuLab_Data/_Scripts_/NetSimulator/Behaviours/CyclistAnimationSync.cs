/*
 * Mirrors the TurningCoef animator float of objects named as cyclists, Vespas or scooters. The
 * authority side reads the value on each network update and sends it through a server command, and
 * the server's RPC writes it into the animator on every other client. The component applies only
 * when the name test passes and the SMKTrafficVehicleGraphicsDescriptor has an animator.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CyclistAnimationSync : NetAuthorityBehaviour
{
    public SMKTrafficVehicleGraphicsDescriptor descriptor;

    int turningCoefId;

    protected override void NetStart()
    {
        if (descriptor == null)
            AddBehaviourToGameObject();

        // The hash is computed once here and reused by both GetFloat and SetFloat.
        turningCoefId = Animator.StringToHash("TurningCoef");
    }

    protected override void NetUpdate()
    {
        if (descriptor == null || descriptor.VehicleAnimator == null) return;

        // The value is sent on every call with no change check; ReliableSequenced delivers the
        // values in order.
        CmdBroadcastSetAnimator(descriptor.VehicleAnimator.GetFloat(turningCoefId));
    }

    [Command(channel = (int)QosType.ReliableSequenced)]
    void CmdBroadcastSetAnimator(float coef)
    {
        RpcSetAnimator(coef);
    }

    [ClientRpc(channel = (int)QosType.ReliableSequenced)]
    void RpcSetAnimator(float coef)
    {
        if (hasAuthority) return;

        SetLocalAnimator(coef);
    }

    void SetLocalAnimator(float coef)
    {
        if (descriptor == null || descriptor.VehicleAnimator == null) return;

        descriptor.VehicleAnimator.logWarnings = false;
        descriptor.VehicleAnimator.SetFloat(turningCoefId, coef);
    }

    protected override bool ShouldAddBehaviour()
    {
        return IsCorrectName() && HasAnimator();
    }

    bool HasAnimator()
    {
        return
            ObjectUtil.IsNotNull(GetComponent<SMKTrafficVehicleGraphicsDescriptor>()) &&
            ObjectUtil.IsNotNull(GetComponent<SMKTrafficVehicleGraphicsDescriptor>().VehicleAnimator);
    }

    bool IsCorrectName()
    {
        // Example: "Cyclist_01" passes, while "CrossingCyclist" fails because of the Crossing
        // exclusion.
        return (gameObject.name.Contains("Cyclist") ||
        gameObject.name.Contains("Vespa") ||
        gameObject.name.Contains("Scooter")) &&
        !gameObject.name.Contains("Crossing");
    }

    protected override void AddBehaviourToGameObject()
    {
        descriptor = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }
}
