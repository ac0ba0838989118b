using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

/// <summary>
/// The base of the sync behaviours: a networked behaviour that keeps a part of its object in step between the stations
/// of the session. It is set up on an object (AddTo, as the prefabs are prepared) when ShouldAddBehaviour finds its part
/// there: it adds what it syncs (AddBehaviourToGameObject) and takes its default settings (DefaultConfiguration). It
/// starts once its object is on the network and the network permissions are set (NetStart); then, on the side that has
/// authority over the object, NetUpdate runs sendRate times a second and sends the part's state by command and RPC.
/// </summary>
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

    private float nextSendTime;

    /// <summary>Sets the behaviour up on the object when its part is there; an object without the part is left as it is.</summary>
    public static NetAuthorityBehaviour AddTo(GameObject go, System.Type type)
    {
        NetAuthorityBehaviour behaviour = (NetAuthorityBehaviour)go.AddComponent(type);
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

    /// <summary>Starts the behaviour once its object is on the network; the network step that sets the permissions calls it again.</summary>
    public void Start()
    {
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

        nextSendTime = Time.time + 1f / sendRate;
        NetUpdate();
    }
}
