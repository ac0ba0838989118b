/*
 * Relays a crossing entity's stop to the other peers: the authority side notices
 * CrossingEntityMovement.Stop and sends a reliable command to the server, and the server's RPC
 * stops the animation on every other client that is not already stopped.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CrossingEntitySync : NetAuthorityBehaviour
{
    [SerializeField]
    private CrossingEntityMovement crossingEntityMovement;

    /// <summary>
    /// Latches after the first command, so the stop is sent once per instance; nothing ever clears
    /// it.
    /// </summary>
    bool stop;

    protected override void NetUpdate()
    {
        if (!stop && crossingEntityMovement.Stop)
        {
            CmdStop();
            stop = true;
        }
    }

    [Command(channel = (int)QosType.Reliable)]
    void CmdStop()
    {
        RpcStop();
    }

    [ClientRpc(channel = (int)QosType.Reliable)]
    void RpcStop()
    {
        if (hasAuthority || crossingEntityMovement.Stop) return;

        crossingEntityMovement.StopAnimation();
    }

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil
            .IsNotNull(GetComponent<CrossingEntityMovement>());
    }

    protected override void AddBehaviourToGameObject()
    {
        crossingEntityMovement = GetComponent<CrossingEntityMovement>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 3;
    }
}
