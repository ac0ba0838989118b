/*
 * Camera behaviour data that selects the sim-driver behaviour and defaults the pivot type to
 * driving.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public class SimDriverParentTransformBehaviourData : AbstractCameraBehaviourData
    {
        public SimDriverParentTransformBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.SIM_DRIVER;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }
}
