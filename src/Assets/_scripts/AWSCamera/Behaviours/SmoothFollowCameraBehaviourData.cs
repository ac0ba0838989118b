/*
 * Camera behaviour data for smooth following from an external pivot: distance, height, and damping
 * for height and rotation. All four default to zero unless set.
 */
using UnityEngine;

using Zenject;

namespace TellaDor.Services.AWSCamera
{
    public class SmoothFollowCameraBehaviourData : AbstractCameraBehaviourData
    {
		public float Distance;
	    public float Height;
	    public float HeightDamping;
	    public float RotationDamping;

        public SmoothFollowCameraBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.SMOOTH_FOLLOW;
            pivotType = PIVOT_TYPE.EXTERNAL;
        }
    }
}
