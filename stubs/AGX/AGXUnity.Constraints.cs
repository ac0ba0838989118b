// Stands in for AGXUnity constraints: a Constraint with target speed, lock and range controllers beside it that move its angle/position each step.
using UnityEngine;

namespace AGXUnity
{
    public enum ConstraintType { Hinge, Prismatic, CylindricalJoint, LockJoint }

    public class Constraint : ScriptComponent
    {
        public enum ControllerType { Primary, Angular, RANGE }

        agxSDK.Simulation simulation;

        [field: SerializeField] public ConstraintType Type { get; private set; }
        public agx.Constraint Native { get; private set; }
        public AttachmentPair AttachmentPair => new AttachmentPair(this);
        [SerializeField] internal GameObject referenceObject, connectedObject;

        public static Constraint Create(ConstraintType type)
        {
            var go = new GameObject(type.ToString());
            var constraint = go.AddComponent<Constraint>();
            constraint.Type = type;
            int dofs = DofCount(type);
            for (int i = 0; i < dofs; i++) go.AddComponent<TargetSpeedController>().Dof = i;
            for (int i = 0; i < dofs; i++) go.AddComponent<LockController>().Dof = i;
            for (int i = 0; i < dofs; i++) go.AddComponent<RangeController>().Dof = i;
            return constraint;
        }

        static int DofCount(ConstraintType type) =>
            type == ConstraintType.CylindricalJoint ? 2 : type == ConstraintType.LockJoint ? 0 : 1;

        int DofOf(ControllerType type) => type == ControllerType.Angular && Type == ConstraintType.CylindricalJoint ? 1 : 0;

        public T GetController<T>(ControllerType type = ControllerType.Primary) where T : ElementaryConstraint
        {
            int dof = DofOf(type);
            foreach (var controller in GetComponents<T>())
                if (type != ControllerType.Angular || controller.Dof == dof) return controller;
            return null;
        }

        public float GetCurrentAngle(ControllerType type = ControllerType.Primary)
        {
            int dof = DofOf(type);
            return Native != null && dof < Native.dofs.Length ? (float)Native.dofs[dof].value : 0f;
        }

        public float GetCurrentSpeed(ControllerType type = ControllerType.Primary)
        {
            int dof = DofOf(type);
            return Native != null && dof < Native.dofs.Length ? (float)Native.dofs[dof].speed : 0f;
        }

        protected override bool Initialize()
        {
            switch (Type)
            {
                case ConstraintType.Hinge: Native = new agx.Hinge(); break;
                case ConstraintType.Prismatic: Native = new agx.Prismatic(); break;
                case ConstraintType.CylindricalJoint: Native = new agx.CylindricalJoint(); break;
                default: Native = new agx.LockJoint(); break;
            }
            foreach (var controller in GetComponents<ElementaryConstraint>())
                if (controller.Dof < Native.dofs.Length) controller.Bind(Native.dofs[controller.Dof]);
            Native.body1 = NativeBody(AttachmentPair.ReferenceObject);
            Native.body2 = NativeBody(AttachmentPair.ConnectedObject);
            // A hinge (a cylindrical joint) turns about the z axis of its frame (its transform), kept in the connected body's frame
            if (!(Native is agx.Prismatic) && Native.body2 != null)
                Native.axis = agx.Quat.Rotate(agx.Quat.Conjugate(Native.body2.getRotation()), AGXUnity.Utils.Extensions.ToHandedVec3(transform.forward));
            simulation = GetSimulation();
            simulation.add(Native);
            return true;
        }

        static agx.RigidBody NativeBody(GameObject go) =>
            go != null ? go.GetComponentInParent<RigidBody>()?.GetInitialized<RigidBody>()?.Native : null;

        protected override void OnDestroy()
        {
            simulation?.remove(Native);
            base.OnDestroy();
        }
    }

    public class AttachmentPair
    {
        readonly Constraint constraint;
        internal AttachmentPair(Constraint constraint) { this.constraint = constraint; }
        public GameObject ReferenceObject { get => constraint.referenceObject; set => constraint.referenceObject = value; }
        public GameObject ConnectedObject { get => constraint.connectedObject; set => constraint.connectedObject = value; }
    }

    public abstract class ElementaryConstraint : ScriptComponent
    {
        [SerializeField] internal int Dof;
        [SerializeField] bool enable;
        internal abstract agx.ElementaryConstraint NativeElementary { get; }
        internal abstract void Bind(agx.Dof dof);

        public bool Enable
        {
            get => NativeElementary.enabled;
            set { enable = value; NativeElementary.setEnable(value); }
        }

        protected override void OnAwake() => NativeElementary.setEnable(enable);
    }

    public class TargetSpeedController : ElementaryConstraint
    {
        public agx.Motor1D Native { get; } = new agx.Motor1D();
        internal override agx.ElementaryConstraint NativeElementary => Native;
        internal override void Bind(agx.Dof dof) => dof.motor = Native;

        [SerializeField] float speed;
        [SerializeField] bool lockAtZeroSpeed;

        public float Speed
        {
            get => (float)Native.speed;
            set { speed = value; Native.setSpeed(value); }
        }

        public bool LockAtZeroSpeed
        {
            get => Native.lockedAtZeroSpeed;
            set { lockAtZeroSpeed = value; Native.lockedAtZeroSpeed = value; }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            Native.setSpeed(speed);
            Native.lockedAtZeroSpeed = lockAtZeroSpeed;
        }
    }

    public class LockController : ElementaryConstraint
    {
        readonly agx.Lock1D native = new agx.Lock1D();
        internal override agx.ElementaryConstraint NativeElementary => native;
        internal override void Bind(agx.Dof dof) => dof.lockController = native;

        [SerializeField] float position;
        [SerializeField] float damping = 2f / 60f;

        public float Position
        {
            get => (float)native.position;
            set { position = value; native.position = value; }
        }

        public float Damping
        {
            get => (float)native.damping;
            set { damping = value; native.damping = value; }
        }

        /// <summary>
        /// This stub stores the compliance but never passes it to the native lock, unlike AGXUnity,
        /// where setting a controller's compliance updates its native constraint.
        /// </summary>
        [field: SerializeField] public float Compliance { get; set; } = 1e-10f;
        [SerializeField] RangeReal forceRange = new RangeReal(float.NegativeInfinity, float.PositiveInfinity);

        public RangeReal ForceRange
        {
            get => forceRange;
            set { forceRange = value; native.forceRange = new agx.RangeReal(value.Min, value.Max); }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            native.position = position;
            native.damping = damping;
            native.forceRange = new agx.RangeReal(forceRange.Min, forceRange.Max);
        }
    }

    public class RangeController : ElementaryConstraint
    {
        readonly agx.Range1D native = new agx.Range1D();
        internal override agx.ElementaryConstraint NativeElementary => native;
        internal override void Bind(agx.Dof dof) => dof.range = native;

        [SerializeField] RangeReal range = new RangeReal(float.NegativeInfinity, float.PositiveInfinity);

        public RangeReal Range
        {
            get => new RangeReal((float)native.lower, (float)native.upper);
            set { range = value; native.lower = value.Min; native.upper = value.Max; }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            native.lower = range.Min;
            native.upper = range.Max;
        }
    }
}
