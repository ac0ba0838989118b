/*
 * Serves as a base for fingerprint state actions: on entering the state it runs the subclass's
 * ExecuteFingerprintOperation, which can use the injected FingerprintService.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class FingerprintFsmStateAction : FsmStateAction
    {
        [Inject] protected IFingerprintService FingerprintService;

        public abstract void ExecuteFingerprintOperation();

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteFingerprintOperation();
        }
    }
}
