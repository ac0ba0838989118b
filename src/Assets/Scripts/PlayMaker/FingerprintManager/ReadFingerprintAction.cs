/*
 * Starts an asynchronous fingerprint read through the inherited service and waits for its
 * ReadFingerprintDone callback. On success it copies three encodings of the fingerprint into FSM
 * string variables, finishes and sends EventSuccess; on failure it logs an error and sends
 * EventError without calling Finish. A missing event only produces a log message.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Fingerprint")]
    public class ReadFingerprintAction : FingerprintFsmStateAction
    {

        [UIHint(UIHint.Variable)]
        public FsmEvent EventSuccess;
        [UIHint(UIHint.Variable)]
        public FsmEvent EventError;
        [UIHint(UIHint.Variable)]
        public FsmString FingerprintFIR;
        [UIHint(UIHint.Variable)]
        public FsmString Fingerprint64WSQ;
        [UIHint(UIHint.Variable)]
        public FsmString FingerprintBase64JPG;

        public override void ExecuteFingerprintOperation()
        {
            // Subscribing before starting the read means a result raised during the
            // ReadFingerPrint call itself is not missed.
            FingerprintService.ReadFingerprintDone += OnFingerprintReaded;
            FingerprintService.ReadFingerPrint();
        }

        void OnFingerprintReaded(bool success)
        {
            // Detaches immediately so one read produces exactly one callback, even if the state is
            // entered again later.
            FingerprintService.ReadFingerprintDone -= OnFingerprintReaded;
            if (success)
            {
                Debug.Log("Fingerprint reading successful");
                // The WSQ, FIR and JPG variables are filled from three separate properties of the
                // service, so each must be read after a successful read.
                Fingerprint64WSQ.Value = FingerprintService.WSQFingerprint;
                FingerprintFIR.Value = FingerprintService.SocratesFingerprint;
                FingerprintBase64JPG.Value = FingerprintService.ProSimuladorFingerprint;
                // Finish runs before the event is sent, so the action is already complete when the
                // transition is processed.
                Finish();
                if (EventSuccess != null)
                {
                    Fsm.Event(EventSuccess);
                    return;
                }
                Debug.Log("Fingerprint Success Event not defined");
            }
            else
            {
                Debug.LogError("Fingerprint Reading Failed");
                if (EventError != null)
                {
                    Fsm.Event(EventError);
                    return;
                }
                Debug.LogError("Fingerprint Error Event not defined");
            }

        }
    }
}
