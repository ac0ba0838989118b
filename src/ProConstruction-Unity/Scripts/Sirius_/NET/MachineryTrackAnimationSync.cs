/*
 * Mirrors the left and right track animations of a machine from the client that owns it to every
 * other client. Each network update reads the current state hash and normalized time of every
 * layer of both track animators and sends one command per layer. The server relays each value to
 * all clients by RPC, and clients without authority freeze their own animator and jump it to the
 * received pose. AddBehaviourToGameObject supplies the TracksDescriptor, and NetStart caches its
 * two animators, which SetLocalAnimator needs before any RPC can be applied.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MachineryTrackAnimationSync:NetAuthorityBehaviour
{
    [SerializeField]
    private TracksDescriptor _trackDescriptor;
    private AnimatorStateInfo _leftAnimatorStateInfo;
    private AnimatorStateInfo _rightAnimatorStateInfo;
    private Animator _leftAnimator;
    private Animator _rightAnimator;

    /// <summary>
    /// Sends one command per layer per track, so a track animator with two layers sends two
    /// messages every update; the state info fields are overwritten each pass and only hold the
    /// last layer read.
    /// </summary>
    protected override void NetUpdate()
    {
        // lo local
        for (int i = 0; i < _trackDescriptor.leftTrack.layerCount; i++)
        {
            _leftAnimatorStateInfo = _trackDescriptor.leftTrack.GetCurrentAnimatorStateInfo(i);
            CmdBroadcastSetTracksAnimator(true,i, _leftAnimatorStateInfo.shortNameHash, _leftAnimatorStateInfo.normalizedTime);
        }

        for (int i = 0; i < _trackDescriptor.rightTrack.layerCount; i++)
        {
            _rightAnimatorStateInfo = _trackDescriptor.rightTrack.GetCurrentAnimatorStateInfo(i);
            CmdBroadcastSetTracksAnimator(false,i, _rightAnimatorStateInfo.shortNameHash, _rightAnimatorStateInfo.normalizedTime);
        }
    }

    #region NetStuff
    protected override bool ShouldAddBehaviour()
    {
        // Only checks the GameObject itself, not its children, so the descriptor must sit on the
        // same object as this behaviour.
        return GetComponent<TracksDescriptor>().IsNotNull();
    }

    protected override void AddBehaviourToGameObject()
    {
        _trackDescriptor = GetComponent<TracksDescriptor>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 8;
    }

    #endregion

    #region NetBehaviour
    [Command(channel = 5)]
    protected virtual void CmdBroadcastSetTracksAnimator(bool left, int layer, int stateNameHash, float normalizedTime) // Solo recibe msj el server
    {
        RpcSetTrackAnimator(left, layer, stateNameHash, normalizedTime); // Todos los clientes se enteran menos el autor
    }

    [ClientRpc(channel = 5)]
    protected virtual void RpcSetTrackAnimator(bool left, int layer, int stateNameHash, float normalizedTime)
    {
        // The owner's animator is already running the pose it sent, and applying the echoed value
        // would overwrite its live animation.
        if (hasAuthority)// Proceso para darle una atenticidad local
        {
            return;
        }

        SetLocalAnimator(left, layer, stateNameHash, normalizedTime);
    }
    #endregion

    private void SetLocalAnimator(bool left,int layer, int stateNameHash, float normalizedTime)
    {
        // Speed 0 stops the animator from advancing on its own, so the track stays exactly at the
        // received normalizedTime until the next message; logWarnings off keeps Play from logging
        // when the hash matches no state.
        if(left)
        {
            _leftAnimator.logWarnings = false;
            _leftAnimator.speed = 0f;
            _leftAnimator.Play(stateNameHash, layer, normalizedTime);
            return;
        }
        _rightAnimator.logWarnings = false;
        _rightAnimator.speed = 0f;
        _rightAnimator.Play(stateNameHash, layer, normalizedTime);
    }

    protected override void NetStart()
    {
        // The animators are cached here rather than when the descriptor is assigned, so an RPC
        // that arrives before NetStart would find them null.
        _rightAnimator = _trackDescriptor.rightTrack;
        _leftAnimator = _trackDescriptor.leftTrack;
    }
}
