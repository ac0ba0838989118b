// Stand-in for PlayMaker: PlayMakerFSM, the component that holds one Fsm and runs it from the frame loop.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    // Serialized as Unity would, so that a clone of a prefab gets the prefab's graph; the clone then takes its own copy.
    [SerializeField] Fsm fsm;

    public Fsm Fsm
    {
        get
        {
            if (fsm == null) fsm = new Fsm(this);
            else if (!ReferenceEquals(fsm.Owner, this)) fsm = fsm.CopyFor(this);
            return fsm;
        }
    }

    public string FsmName { get => Fsm.Name; set => Fsm.Name = value; }
    public FsmVariables FsmVariables => Fsm.Variables;
    public FsmState[] FsmStates => Fsm.States;
    public string ActiveStateName => Fsm.ActiveStateName;

    public void SendEvent(string eventName) => Fsm.Event(eventName);

    void Awake() => _ = Fsm;
    void Start() => Fsm.Start();
    void Update() => Fsm.Update();
    void LateUpdate() => Fsm.LateUpdate();
    void OnDestroy() => Fsm.Stop();
}
