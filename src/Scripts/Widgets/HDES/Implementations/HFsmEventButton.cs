/*
 * Button that forwards a named event to PlayMaker state machines. After Zenject injection,
 * Initialize runs the SetValues hook and then caches every PlayMakerFSM on the simulator
 * GameObject and the first one on the login GameObject, both obtained from FsmFactory. On click,
 * each simulator FSM gets SendData and then fsmEvent, and the login FSM gets the same event unless
 * isGlobalEvent is true.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HFsmEventButton : HButton
    {
        public bool isGlobalEvent;

        public string fsmEvent;

        [Inject]
        FsmFactory playmakerFSMGameObject;

        protected PlayMakerFSM[] simFSM;
        protected PlayMakerFSM loginFSM;

        [Inject]
        public virtual void Initialize()
        {
            SetValues();
            GameObject simGO = playmakerFSMGameObject.GetSimulatorFsm();
            simFSM = simGO.GetComponents<PlayMakerFSM>();

            GameObject loginGO = playmakerFSMGameObject.GetLoginFsm();
            loginFSM = loginGO.GetComponent<PlayMakerFSM>();
        }

        public override void ProcessOnClick()
        {
            if (ObjectUtil.IsNotNull(simFSM))
            {
                foreach (PlayMakerFSM aux in simFSM)
                {
                    // Activity for secondary information related to the event needed by the fsm.
                    SendData(aux);

                    // SendData runs before the event so that each FSM already holds the event's
                    // secondary data when fsmEvent triggers its transition.
                    aux.SendEvent(fsmEvent);
                }
            }

            if (ObjectUtil.IsNotNull(loginFSM) && !isGlobalEvent)
            {
                loginFSM.SendEvent(fsmEvent);
            }
        }

        public override void ProcessOnSelect()
        {

        }

        protected virtual void SendData(PlayMakerFSM playMakerFsm)
        {

        }

        protected virtual void SetValues()
        {

        }

        public override void ApplyData(object data)
        {

        }

        public override void RefreshData(object data)
        {

        }
    }
}
