/*
 * Describes a snow plow's rig: per-blade objects, animated blade containers with two rotation
 * values per part, a surface cast point and an extra camera. ValidateDescriptor checks these in a
 * fixed order and returns false at the first missing required piece, each with its own message.
 * OnValidate logs failures in the editor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[DisallowMultipleComponent]
public class SnowPlowDescriptor : BaseVehicleDescriptor
{
    #region NESTED TYPES

    [System.Serializable]
    public class SnowPlowObjects
    {
        public Transform _bones;
        public GameObject _cleaners;
        public BladeParticleSystem _particleSystem;
        public GameObject _floatingModeCollider;
        public GameObject _normalModeCollider;
    }

    [System.Serializable]
    public class SnowplowContainer
    {
        public List<AnimComponent> RotateLeftBladeContainer;
        public List<AnimComponent> RotateRightBladeContainer;
        public List<AnimComponent> LiftBladeContainer;
    }

    [System.Serializable]
    public class AnimComponent
    {
        public GameObject Component;
        public bool Invert;
        public float RotationA;
        public float RotationB;
    }
    #endregion
    #region PUBLIC FIELDS

    public Transform surfaceCastPosition;
    /// <summary>
    /// The container itself is created inline, but its lists are not, so validation null-checks
    /// them separately.
    /// </summary>
    public SnowplowContainer snowplowContainer = new SnowplowContainer();
    public List<SnowPlowObjects> snowPlowObjects = new List<SnowPlowObjects>();
    public GameObject _additionalCamera;
    #endregion

    #region OVERRIDE METHODS
    public override bool ValidateDescriptor()
    {
        if (ObjectUtil.IsNull(snowPlowObjects) || !snowPlowObjects.Any())
        {
            ValidateMsg = "SnowPlows list in SnowPlows descriptor is empty. Please fill";
            return false;
        }

        foreach (var item in snowPlowObjects)
        {
            // _bones is not among the required fields, so a blade entry may leave it empty.
            if (ObjectUtil.IsNull(item._cleaners) || ObjectUtil.IsNull(item._particleSystem) || ObjectUtil.IsNull(item._floatingModeCollider) || ObjectUtil.IsNull(item._normalModeCollider))
            {
                ValidateMsg = "SnowPlow Objects in SnowPlows descriptor are empty. Please fill";
                return false;
            }
        }

        // Only the left-rotation and lift containers must be non-empty; RotateRightBladeContainer
        // may be null or empty.
        if (ObjectUtil.IsNull(snowplowContainer.RotateLeftBladeContainer) || !snowplowContainer.RotateLeftBladeContainer.Any() ||
            ObjectUtil.IsNull(snowplowContainer.LiftBladeContainer) || !snowplowContainer.LiftBladeContainer.Any())
        {
            ValidateMsg = "There is no blades attached to Snowplow Containe Descriptor. Please fill";
            return false;
        }

        if (ObjectUtil.IsNull(surfaceCastPosition))
        {
            ValidateMsg = "There is no surfere cast position attached to Snowplow Descriptor. Please fill";
            return false;
        }

        // A missing camera sets the message but does not return, so the result still comes from
        // the base check.
        if (ObjectUtil.IsNull(_additionalCamera))
        {
            ValidateMsg = "There is no additional Camera attached to Snowplow Descriptor. Please fill";
        }

        return base.ValidateDescriptor();
    }

    #endregion

    #region CLOSED METHODS

    void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError("SnowPlow Descriptor error in: " + gameObject.name + " .Please check.", gameObject);
        }
    }

    #endregion

}

[System.Serializable]
public class BladeParticleSystem
{
    public enum BladePosition
    {
        Left,
        Right
    }

    public GameObject particleSystemGO;
    /// <summary>
    /// Records which side of the plow the particle object belongs to.
    /// </summary>
    public BladePosition bladePosition;
}
