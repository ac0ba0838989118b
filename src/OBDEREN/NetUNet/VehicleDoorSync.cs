/*
 * Syncs vehicle doors: each NetUpdate sends a Command, and the server relays it as a ClientRpc
 * that turns off the door animators on every copy without authority.
 */
using UnityEngine;
using UnityEngine.Networking;

public class VehicleDoorSync : NetAuthorityBehaviour
{
    public DoorsHandler descriptor;

    protected override void NetUpdate()
    {
        CmdBroadcastSwitchOff();
    }

    [Command (channel = 2)]
    private void CmdBroadcastSwitchOff()
    {
        RpcSwitchOff();
    }
    [ClientRpc (channel = 2)]
    private void RpcSwitchOff()
    {
        if (hasAuthority)
        {
            return;
        }

        // Needs descriptor set by AddBehaviourToGameObject or assigned by hand, or this loop
        // throws.
        foreach (var doorsDescritor in descriptor.doorsDescritors)
        {
            doorsDescritor.animator.enabled = false;
        }
    }

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(GetComponent<DoorsHandler>());
    }

    protected override void AddBehaviourToGameObject()
    {
        DoorsHandler doorsHandler = GetComponent<DoorsHandler>();
        
        descriptor = doorsHandler;
        
        foreach (var doorsDescritor in doorsHandler.doorsDescritors)
        {
            // Matches by partial name under each animator's transform, so a single door entry can
            // add several net children.
            foreach (var childDoor in TransformUtils.FindAllChildsByPartialName(doorsDescritor.animator.transform, "Door_0"))
            {
                NetGameObjectUtils.AddNetChild(gameObject, childDoor.gameObject, true);
            }
        }

    }

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }
}
