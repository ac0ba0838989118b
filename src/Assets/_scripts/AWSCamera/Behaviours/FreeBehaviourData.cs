/*
 * Camera behaviour data for free movement: look sensitivity and damping, move speed and damping,
 * and vertical and horizontal angle limits.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public class FreeBehaviourData : AbstractCameraBehaviourData
    {
        public float sensitivityH = 5.0f;
        public float sensitivityV = 5.0f;
        public float dampingH = 4.0f;
        public float dampingV = 4.0f;

        public float moveSpeed = 15.0f;
        public float moveDamping = 5.0f;

        /// <summary>
        /// Vertical limits default to -80 and 80; horizontal limits default to a full turn.
        /// </summary>
        public float minV = -80.0f;
        public float maxV = 80.0f;

        public float minH = -180.0f;
        public float maxH = 180.0f;

        public FreeBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.FREE;
        }
    }
}
