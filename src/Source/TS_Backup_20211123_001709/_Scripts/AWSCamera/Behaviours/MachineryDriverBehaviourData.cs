/*
 * Camera behaviour data that selects the bucket-follow behaviour and sets the driving pivot type.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public class MachineryDriverBehaviourData : AbstractCameraBehaviourData
    {
        public MachineryDriverBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.BUCKET_FOLLOW;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }
}
