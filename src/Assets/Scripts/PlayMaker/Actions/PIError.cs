/*
 * Relays every ErrorGUIControlSignal on the Zenject signal bus to the PlayMakerFSM on the same
 * GameObject as the event "gPIError". The subscription is made at injection and removed in
 * OnDestroy.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class PIError : MonoBehaviour
    {
        private PlayMakerFSM fsm;
        private SignalBus _signalBus;
        private const string piError = "gPIError";

        [Inject]
        private void Initialize(SignalBus signalBus)
        {
            _signalBus = signalBus;  
            _signalBus.Subscribe<ErrorGUIControlSignal>(OnError);
        }

        void Awake()
        {
            // Caches the FSM that OnError sends to; without a PlayMakerFSM on this GameObject the
            // field stays null.
            fsm = GetComponent<PlayMakerFSM>();
        }

        private void OnDestroy()
        {
            _signalBus.Unsubscribe<ErrorGUIControlSignal>(OnError);
        }

        void OnError(ErrorGUIControlSignal args)
        {
            fsm.SendEvent(piError);
        }
    }
}
