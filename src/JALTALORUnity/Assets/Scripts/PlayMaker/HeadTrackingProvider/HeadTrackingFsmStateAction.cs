/*
 * Serves as a base for head-tracking state actions: on entering the state it runs the subclass's
 * ExecuteHeadTrackingOperation, which can use the injected HeadTrackingService.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class HeadTrackingFsmStateAction : FsmStateAction
    {
        [Inject] protected IHeadTrackingService HeadTrackingService;

        public abstract void ExecuteHeadTrackingOperation();

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteHeadTrackingOperation();
        }
    }
}
