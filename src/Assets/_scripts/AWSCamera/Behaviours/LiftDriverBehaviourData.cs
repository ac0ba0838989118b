/*
 * Camera behaviour data that selects fork-follow behaviour and sets the driving pivot directly on
 * the backing field.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public class LiftDriverBehaviourData : AbstractCameraBehaviourData
    {
        public LiftDriverBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.FORK_FOLLOW;
            pivotType = PIVOT_TYPE.DRIVING;//Force default value as Driving.
        }
    }
}
