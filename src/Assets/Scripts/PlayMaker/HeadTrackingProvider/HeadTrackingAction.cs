/*
 * Writes into EnableHT whether the head-tracking service reports itself ready, each time the state
 * is entered; it never calls Finish.
 */
using HutongGames.PlayMaker;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR HeadTracking")]
    public class HeadTrackingAction : HeadTrackingFsmStateAction
    {

        public FsmBool EnableHT;

        public override void ExecuteHeadTrackingOperation()
        {
            if (HeadTrackingService.IsServiceReady)
            {
                EnableHT.Value = true;
                return;
            }
            EnableHT.Value = false;
        }

    }
}
