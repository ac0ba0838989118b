using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>The data of a camera behaviour: what it follows (Target), where it sits (Pivot) and for which pivot type.</summary>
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
