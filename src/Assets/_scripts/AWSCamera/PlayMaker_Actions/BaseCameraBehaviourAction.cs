/*
 * Base for camera behaviour actions, holding the owner object, a target, a behaviour data slot and
 * an angle clamp.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;


namespace TellaDor.Services.AWSCamera{
    public abstract class BaseCameraBehaviourAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmGameObject targetObject;
        public FsmObject cameraBehaviourData;

        /// <summary>
        /// Shifts a by whole turns into the range from min to min plus 360; if it still exceeds
        /// max, returns the nearer limit. Example: with min -80 and max 80, 100 gives 80 and 190
        /// gives -80.
        /// </summary>
        public static float ClampAngle(float a, float min, float max)
        {

            while (max < min)
                max += 360;
            while (a > max)
                a -= 360;
            while (a < min)
                a += 360;

            if (a > max)
            {
                if (a - (max + min) * 0.5f < 180)
                {
                    return max;
                }
                else
                {
                    return min;
                }
            }

            return a;
        }
    }
}
