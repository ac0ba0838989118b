/*
 * Camera behaviour data that selects the head-out behaviour together with the head-out pivot type.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public class HeadOutBehaviourData : AbstractCameraBehaviourData
	{
        public HeadOutBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.HEAD_OUT;
            PivotType = PIVOT_TYPE.HEAD_OUT;
        }
	}
}
