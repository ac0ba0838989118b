/*
 * Camera behaviour data that selects the detached sim-driver behaviour and the driving pivot type.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera 
{
    public class MotorBikeDriverBehaviourData : AbstractCameraBehaviourData
    {

        public MotorBikeDriverBehaviourData()
        {
            this.Behaviour = CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }
}
