/*
 * Base for networked behaviours that push state from the copy holding authority. AddTo attaches a
 * subclass and lets it decline, gather what it needs and set its defaults. Start marks it
 * authorized once the object has a server or client role, and runs NetStart once. LateUpdate then
 * calls NetUpdate sendRate times a second, only while this copy has authority.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

public abstract class NetAuthorityBehaviour : NetworkBehaviour
{
    [Inject] protected INetworkService netService;

    protected INetworkService NetService => netService;

    // Times a second that NetUpdate sends the state; 0 sends it only when the behaviour starts
    public float sendRate = 10f;

    // The network permissions are set and the behaviour has started
    protected bool authorized;

    // The behaviour has started on the network (NetStart has run)
    protected bool _initialized => authorized;

    /// <summary>
    /// Time.time at or after which LateUpdate may send again.
    /// </summary>
    private float nextSendTime;

    public static NetAuthorityBehaviour AddTo(GameObject go, System.Type type)
    {
        NetAuthorityBehaviour behaviour = (NetAuthorityBehaviour)go.AddComponent(type);
        // A subclass that declines is destroyed at once and AddTo returns null.
        if (!behaviour.ShouldAddBehaviour())
        {
            DestroyImmediate(behaviour);
            return null;
        }

        behaviour.AddBehaviourToGameObject();
        behaviour.DefaultConfiguration();
        return behaviour ? behaviour : null;
    }

    protected abstract bool ShouldAddBehaviour();

    protected abstract void AddBehaviourToGameObject();

    protected abstract void DefaultConfiguration();

    protected virtual void NetStart()
    {
    }

    protected virtual void NetUpdate()
    {
    }

    public void Start()
    {
        // Without a server or client role, Start returns without setting authorized, so this copy
        // never sends unless Start is called again later.
        if (authorized || (!isServer && !isClient))
        {
            return;
        }

        authorized = true;
        Debug.Log("[" + GetType().Name + "] " + name + " netId " + netId + " starts on the network (server " + isServer + ", client " + isClient
            + ", authority " + hasAuthority + ")" + (sendRate > 0f ? ", sends " + sendRate + " times a second" : ""));
        NetStart();
    }

    private void LateUpdate()
    {
        if (!authorized || !hasAuthority || sendRate <= 0f || Time.time < nextSendTime)
        {
            return;
        }

        // Example: sendRate 4 schedules the next send 0.25 s later; a sendRate of zero or less
        // returns above and never sends from here.
        nextSendTime = Time.time + 1f / sendRate;
        NetUpdate();
    }
}
