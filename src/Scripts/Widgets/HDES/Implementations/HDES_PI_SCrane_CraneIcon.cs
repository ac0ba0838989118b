/*
 * Configures a crane icon with pivot and hook Transforms, plus min and max limits and smoothing
 * speeds for the boom angle, the hook and the boom extension. No methods act on these values here.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_SCrane_CraneIcon : AbstractHComponentDescriptor
    {
        /// <summary>
        ///Axis that represents the angle of the boom to the ground.
        /// </summary>
        public Transform craneBoomPivot;

        public Transform craneHookParent;
        public Transform craneHookChild;

        public Transform craneBoomExtendPivot;

        public float minBoom;
        public float maxBoom;

        public float minHook;
        public float maxHook;

        public float maxExtendedBoom;

        /// <summary>
        /// Each smoothing speed defaults to 1 until it is set in the Inspector.
        /// </summary>
        public float boomSmoothSpeed = 1f;
        public float hookSmoothSpeed = 1f;
        public float boomExtendSmoothSpeed = 1f;
    }
}
