/*
 * Data of one camera behaviour: ID, behaviour, target, pivot and pivot type, plus a Copy method.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public interface ICameraBehaviourData
    {
        PIVOT_TYPE PivotType { get; set; }
        string ID { get; set; }
        CAMERA_BEHAVIOUR Behaviour { get; set; }
        GameObject Target { get; set; }
        Pivot Pivot { get; set; }
        ICameraBehaviourData Copy();
    }
}
