/*
 * Drives a motor grader. Each setter takes the input for one actuator: articulation, front wheel
 * lean, the two lift cylinders, drawbar, circle and the moldboard tip and side shift. Normalized
 * position properties report where each actuator is. The rotation, position and transform
 * properties expose the current pose of each moving part.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IMotograder
    {
        void SetArticulationInput(float input);
        /// <summary>
        /// Takes a flag instead of a value, so auto-centring is switched on or off rather than
        /// driven gradually.
        /// </summary>
        void SetArticulationAutoCenterInput(bool autocenter);
        void SetFrontWheelsLeanInput(float input);
        void SetLeftLiftCylinderInput(float input);
        void SetRightLiftCylinderInput(float input);
        void SetDrawbarShiftInput(float input);
        void SetCircleRotationInput(float input);
        void SetMoldboardTipInput(float input);
        void SetMoldboardSideShiftInput(float input);
        float ArticulationNormalizedPosition { get; }
        float DrawbarShiftNormalizedPosition { get; }
        float CircleNormalizedPosition { get; }
        float MolboardTipNormalizedPosition { get; }
        float MoldboardSideShiftNormalizedPosition { get; }
        float SteerNormalizedPosition { get; }
        /// <summary>
        /// The only writable property in this interface; every other member exposing state is
        /// read-only.
        /// </summary>
        bool InputsBlocked { get; set; }

        Quaternion ArticulationBaseRotation { get; }
        Quaternion FrontRightWheelRotation { get; }
        Quaternion FrontLeftWheelRotation { get; }
        Quaternion CircleBaseRotation { get; }
        Quaternion MoldboardTipRotation { get; }
        Vector3 MoldboardSideShiftPosition { get; }
        Quaternion FrontChassisBaseRotation { get; }
        Quaternion BodyWheelsLeftBaseRotation { get; }
        Quaternion BodyWheelsRightBaseRotation { get; }
        Quaternion StructureBaseRotation { get; }
        Transform BucketCenterCylinder { get; }
        Transform BucketCenterPiston { get; }
    }
}
