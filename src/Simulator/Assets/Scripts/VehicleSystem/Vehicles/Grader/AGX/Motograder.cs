/*
 * Each Set method passes its raw input unchanged to the matching command property of the
 * GraderController. How those commands move the machine is decided there, and this class keeps no
 * input state of its own apart from passing InputsBlocked through. Normalized positions are worked
 * out on every read from each joint's RangeController range and current position. The rotation and
 * position getters read local transforms live, so they report the pose at the moment of the call.
 * No getter checks for null, so every serialized field must be assigned before these members are
 * used.
 */
using AGXUnity;
using VehicleDynamics.ComponentBasedModel;
using UnityEngine;

namespace VehicleDynamics.AGX
{
    // The motor grader's controls and parts as one machine: its inputs go to the grader's controller, its positions are
    // its joints' along their ranges
    public class Motograder : BaseVehicleComponent, IMotograder
    {
        /// <summary>
        /// Receives every input; nothing is clamped or filtered on the way.
        /// </summary>
        [SerializeField] private GraderController grader;
        [SerializeField] private Constraint articulation;
        [SerializeField] private Constraint drawbarShift;
        [SerializeField] private Constraint circle;
        [SerializeField] private Constraint moldboardTip;
        [SerializeField] private Constraint moldboardSideShift;
        [SerializeField] private Constraint steer;
        [SerializeField] private Transform frontRightWheel;
        [SerializeField] private Transform frontLeftWheel;
        [SerializeField] private Transform frontChassis;
        [SerializeField] private Transform bodyWheelsLeft;
        [SerializeField] private Transform bodyWheelsRight;
        [SerializeField] private Transform structure;

        public void SetArticulationInput(float input) => grader.NormalizedArticulationCmd = input;
        /// <summary>
        /// A bool flag, unlike the other inputs, which are floats.
        /// </summary>
        public void SetArticulationAutoCenterInput(bool autocenter) => grader.NormalizedArticulationAutoCenterCmd = autocenter;
        public void SetFrontWheelsLeanInput(float input) => grader.NormalizedFrontWheelsLeanCmd = input;
        public void SetLeftLiftCylinderInput(float input) => grader.NormalizedLeftLiftCylinderCmd = input;
        public void SetRightLiftCylinderInput(float input) => grader.NormalizedRightLiftCylinderCmd = input;
        public void SetDrawbarShiftInput(float input) => grader.NormalizedDrawbarShiftCmd = input;
        public void SetCircleRotationInput(float input) => grader.NormalizedCircleRotationSpeedCmd = input;
        public void SetMoldboardTipInput(float input) => grader.NormalizedMoldboardTipSpeedCmd = input;
        public void SetMoldboardSideShiftInput(float input) => grader.NormalizedMoldboardSideShiftSpeedCmd = input;

        /// <summary>
        /// Each value is 0 at the joint's lower limit and 1 at its upper limit. For example, a
        /// range of -0.6 to 0.6 with the joint at 0 gives 0.5.
        /// </summary>
        public float ArticulationNormalizedPosition => Normalized(articulation);
        public float DrawbarShiftNormalizedPosition => Normalized(drawbarShift);
        public float CircleNormalizedPosition => Normalized(circle);
        public float MolboardTipNormalizedPosition => Normalized(moldboardTip);
        public float MoldboardSideShiftNormalizedPosition => Normalized(moldboardSideShift);
        public float SteerNormalizedPosition => Normalized(steer);

        /// <summary>
        /// Reads and writes the grader's flag directly, so both sides always agree.
        /// </summary>
        public bool InputsBlocked
        {
            get => grader.InputsBlocked;
            set => grader.InputsBlocked = value;
        }

        /// <summary>
        /// Articulation, circle and moldboard-tip values come from the joints' own transforms; the
        /// rest come from the separate wheel, chassis and structure transforms.
        /// </summary>
        public Quaternion ArticulationBaseRotation => articulation.transform.localRotation;
        public Quaternion FrontRightWheelRotation => frontRightWheel.localRotation;
        public Quaternion FrontLeftWheelRotation => frontLeftWheel.localRotation;
        public Quaternion CircleBaseRotation => circle.transform.localRotation;
        public Quaternion MoldboardTipRotation => moldboardTip.transform.localRotation;
        public Vector3 MoldboardSideShiftPosition => moldboardSideShift.transform.localPosition;
        public Quaternion FrontChassisBaseRotation => frontChassis.localRotation;
        public Quaternion BodyWheelsLeftBaseRotation => bodyWheelsLeft.localRotation;
        public Quaternion BodyWheelsRightBaseRotation => bodyWheelsRight.localRotation;
        public Quaternion StructureBaseRotation => structure.localRotation;
        /// <summary>
        /// Both this and BucketCenterPiston return the moldboard tip joint's transform.
        /// </summary>
        public Transform BucketCenterCylinder => moldboardTip.transform;
        public Transform BucketCenterPiston => moldboardTip.transform;

        // A joint's place in its range, from 0 at its lower end to 1 at its upper end
        static float Normalized(Constraint joint)
        {
            // InverseLerp clamps to 0..1 and returns 0 when Min equals Max. A range of 0 to 2 with
            // the joint at 0.5 gives 0.25, and a position of -1 gives 0.
            var range = joint.GetController<RangeController>().Range;
            return Mathf.InverseLerp(range.Min, range.Max, joint.GetCurrentAngle());
        }
    }
}
