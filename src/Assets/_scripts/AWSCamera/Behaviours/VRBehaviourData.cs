/*
 * Camera behaviour data that selects the VR behaviour with the driving pivot type.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera 
{
    public class VRBehaviourData : AbstractCameraBehaviourData
    {
        public VRBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.VR;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }
}
