/*
 * Camera behaviour data that selects the rotating-seat behaviour and the driving pivot type.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public class BackhoeLoaderDriverBehaviourData : AbstractCameraBehaviourData
    {
        public BackhoeLoaderDriverBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.ROTATING_SEAT;
            PivotType = PIVOT_TYPE.DRIVING; 
        }
    }
}
