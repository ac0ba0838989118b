// Stands in for the motorbike blocks that go with Vehicle Physics Pro's two-wheeler (SMB_Adv.Dynamics): the handlebar,
// lean, camber-force and fall-off controllers, as the settings that the program loads into them (its motorcycle's
// JSON file); they hold what they are given.
using UnityEngine;

namespace SMB_Adv.Dynamics
{
    public class HandlebarController : MonoBehaviour
    {
        public bool allowAutosteering;
        public float DZHBAutosteering;
        public float autosteeringBias;
        public AnimationCurve curveAutosteeringPerMotorbikeRoll;
        public AnimationCurve curveHandlebarHardnessPerSpeed;
        public float biasHandlebarHardnessPerSpeed;
    }

    public class LeanController : MonoBehaviour
    {
        public bool allowBodyRoll;
        public bool allowMotorbikeRoll;
        public bool allowPlatformMovement;
        public float MaxRollReferenceToNormalize;
        public float MaxPitchReferenceToNormalize;
        public float DZBodyRoll;
        public float bodyRolBias;
        public float accPitchBias;
    }

    public class CamberForceController : MonoBehaviour
    {
        public bool allowCamberForce;
        public float forceBias;
    }

    public class FallOffGenerator : MonoBehaviour
    {
        public bool checkBrakesWithLowGrip;
        public bool checkCollision;
        public bool checkFrontBrake;
        public bool checkRearBrake;
        public bool checkHandlebar;
        public bool checkLean;
        public float handlerbarDeadZoneFallOff;
        public float startingSpeedForHandlerbarFallOff;
    }
}
