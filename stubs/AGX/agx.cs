// Stands in for AGX Dynamics (agx): vectors, bodies that move by their velocity, constraints moved by their motor/lock/range; no solver.
using System;
using System.Collections.Generic;

namespace agx
{
    public struct Vec3
    {
        public double x, y, z;
        public Vec3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public double length() => Math.Sqrt(x * x + y * y + z * z);
        public static Vec3 Z_AXIS() => new Vec3(0, 0, 1);

        internal static Vec3 Plus(Vec3 a, Vec3 b) => new Vec3(a.x + b.x, a.y + b.y, a.z + b.z);
        internal static Vec3 Minus(Vec3 a, Vec3 b) => new Vec3(a.x - b.x, a.y - b.y, a.z - b.z);
        internal static Vec3 Times(Vec3 a, double s) => new Vec3(a.x * s, a.y * s, a.z * s);
        internal static double Dot(Vec3 a, Vec3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        internal static Vec3 Cross(Vec3 a, Vec3 b) => new Vec3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    /// <summary>
    /// This stub struct has no components, while agx.Vec3i in AGX Dynamics holds three integer
    /// components.
    /// </summary>
    public struct Vec3i { }

    public struct Quat
    {
        public double x, y, z, w;
        public Quat(double x, double y, double z, double w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public Quat(Vec3 from, Vec3 to)
        {
            double lf = from.length(), lt = to.length();
            Vec3 f = Vec3.Times(from, lf > 0 ? 1 / lf : 0), t = Vec3.Times(to, lt > 0 ? 1 / lt : 0);
            double d = Vec3.Dot(f, t);
            Vec3 c = Vec3.Cross(f, t);
            if (d < -0.999999)
            {
                c = Vec3.Cross(Math.Abs(f.x) < 0.9 ? new Vec3(1, 0, 0) : new Vec3(0, 1, 0), f);
                d = -1;
            }
            x = c.x; y = c.y; z = c.z; w = 1 + d;
            this = Normalized(this);
        }

        public Vec3 getAsEulerAngles() => new Vec3(
            Math.Atan2(2 * (w * x + y * z), 1 - 2 * (x * x + y * y)),
            Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * y - z * x)))),
            Math.Atan2(2 * (w * z + x * y), 1 - 2 * (y * y + z * z)));

        internal static readonly Quat Identity = new Quat(0, 0, 0, 1);
        internal static Quat Mul(Quat a, Quat b) => new Quat(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        internal static Quat Conjugate(Quat q) => new Quat(-q.x, -q.y, -q.z, q.w);
        internal static Vec3 Rotate(Quat q, Vec3 v)
        {
            Quat r = Mul(Mul(q, new Quat(v.x, v.y, v.z, 0)), Conjugate(q));
            return new Vec3(r.x, r.y, r.z);
        }
        internal static Quat Normalized(Quat q)
        {
            double n = Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n > 0 ? new Quat(q.x / n, q.y / n, q.z / n, q.w / n) : Identity;
        }
        internal static Quat Integrate(Quat q, Vec3 omega, double dt)
        {
            double speed = omega.length(), angle = speed * dt;
            if (angle <= 0) return q;
            Vec3 axis = Vec3.Times(omega, Math.Sin(angle / 2) / speed);
            return Normalized(Mul(new Quat(axis.x, axis.y, axis.z, Math.Cos(angle / 2)), q));
        }
        internal static Vec3 AngularVelocity(Quat from, Quat to, double dt)
        {
            Quat d = Normalized(Mul(to, Conjugate(from)));
            if (d.w < 0) d = new Quat(-d.x, -d.y, -d.z, -d.w);
            double s = Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (s < 1e-12 || dt <= 0) return new Vec3(0, 0, 0);
            double angle = 2 * Math.Atan2(s, d.w);
            return Vec3.Times(new Vec3(d.x, d.y, d.z), angle / s / dt);
        }
    }

    public class Frame
    {
        internal Vec3 translate;
        internal Quat rotate = Quat.Identity;
        public void setLocalRotate(Quat q) => rotate = q;
    }

    public struct AffineMatrix4x4
    {
        internal Quat rotate;
        internal Vec3 translate;
        public AffineMatrix4x4(Quat rotate, Vec3 translate) { this.rotate = rotate; this.translate = translate; }
    }

    public class RangeReal
    {
        double lowerValue, upperValue;
        public RangeReal(double value) { lowerValue = upperValue = value; }
        public RangeReal(double lower, double upper) { lowerValue = lower; upperValue = upper; }
        public void setLower(double value) => lowerValue = value;
        public void setUpper(double value) => upperValue = value;
        internal double Lower => lowerValue;
        internal double Upper => upperValue;
    }

    public class RealVector : List<double> { }

    public class Uuid
    {
        readonly Guid guid = Guid.NewGuid();
        public uint hash() => unchecked((uint)guid.GetHashCode());
    }

    public class PropertyContainer
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public bool hasPropertyInt(string name) => ints.ContainsKey(name);
        public void addPropertyInt(string name, int value) => ints[name] = value;
        public int getPropertyInt(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void setPropertyInt(string name, int value) => ints[name] = value;
    }

    public class Material
    {
        static uint count;
        readonly uint index = count++;
        readonly string name;
        internal Material(string name) { this.name = name; }
        public uint getIndex() => index;
        public string getName() => name;
    }

    public static class MassProperties
    {
        public enum AutoGenerateFlags : uint { AUTO_GENERATE_ALL = 7 }
    }

    public static class agxSWIG
    {
        public static double radiansToDegrees(double radians) => radians * 180.0 / Math.PI;
        public static double degreesToRadians(double degrees) => degrees * Math.PI / 180.0;
    }

    public class RigidBody
    {
        public enum MotionControl { STATIC = 1, KINEMATICS = 2, DYNAMICS = 3 }

        static uint count;
        readonly uint id = ++count;
        readonly Uuid uuid = new Uuid();
        Vec3 position, velocity, angularVelocity, acceleration, force, lastVelocity, cmPosition;
        Quat rotation = Quat.Identity;
        internal MotionControl motionControl = MotionControl.DYNAMICS;
        internal bool enabled = true;
        PropertyContainer properties;
        internal double mass = 1;
        internal string name = "";
        internal readonly List<agxCollide.Geometry> geometries = new List<agxCollide.Geometry>();

        public uint getId() => id;
        public string getName() => name;
        public Uuid getUuid() => uuid;
        public Vec3 getPosition() => position;
        public void setPosition(Vec3 p) => position = p;
        public Quat getRotation() => rotation;
        public Quat getLocalRotation() => rotation;
        public void setRotation(Quat q) => rotation = Quat.Normalized(q);
        public void setTransform(AffineMatrix4x4 m) { position = m.translate; rotation = Quat.Normalized(m.rotate); }
        public Vec3 getVelocity() => velocity;
        public void setVelocity(Vec3 v) => velocity = v;
        public Vec3 getAngularVelocity() => angularVelocity;
        public void setAngularVelocity(Vec3 w) => angularVelocity = w;
        public Vec3 getAcceleration() => acceleration;
        public void addForce(Vec3 f) => force = Vec3.Plus(force, f);
        public void setEnable(bool enable) => enabled = enable;
        public void setMotionControl(MotionControl mode) => motionControl = mode;
        public void setCmPosition(Vec3 p) => cmPosition = p;
        /// <summary>
        /// This stub builds a new Frame on each call, so a change made to it, such as
        /// setLocalRotate, leaves the body unchanged. AGX Dynamics hands out the body's own
        /// center-of-mass frame instead.
        /// </summary>
        public Frame getCmFrame() => new Frame { translate = cmPosition, rotate = rotation };
        /// <summary>
        /// This stub has an empty body, so mass, center of mass and inertia stay as they were set.
        /// In AGX Dynamics, the call recomputes the mass properties from the body's geometries for
        /// the given flags.
        /// </summary>
        public void updateMassProperties(uint mode) { }
        public List<agxCollide.Geometry> getGeometries() => new List<agxCollide.Geometry>(geometries);
        public PropertyContainer getPropertyContainer() => properties ??= new PropertyContainer();
        internal Vec3 Forward() => Quat.Rotate(rotation, Vec3.Z_AXIS());
        internal double Radius()
        {
            double radius = 0;
            foreach (var g in geometries) radius = Math.Max(radius, g.radius);
            return radius;
        }

        public void moveTo(Vec3 targetPosition, Quat targetRotation, double dt)
        {
            if (dt <= 0) return;
            velocity = Vec3.Times(Vec3.Minus(targetPosition, position), 1 / dt);
            angularVelocity = Quat.AngularVelocity(rotation, Quat.Normalized(targetRotation), dt);
        }

        internal void Step(double dt)
        {
            if (enabled && motionControl != MotionControl.STATIC)
            {
                if (motionControl == MotionControl.DYNAMICS && mass > 0) velocity = Vec3.Plus(velocity, Vec3.Times(force, dt / mass));
                position = Vec3.Plus(position, Vec3.Times(velocity, dt));
                rotation = Quat.Integrate(rotation, angularVelocity, dt);
            }
            force = new Vec3(0, 0, 0);
            acceleration = dt > 0 ? Vec3.Times(Vec3.Minus(velocity, lastVelocity), 1 / dt) : acceleration;
            lastVelocity = velocity;
        }
    }

    public class ElementaryConstraint
    {
        internal bool enabled;
        internal double damping = 2.0 / 60.0;
        public void setEnable(bool enable) => enabled = enable;
    }

    public class Motor1D : ElementaryConstraint
    {
        internal double speed;
        internal bool lockedAtZeroSpeed;
        internal RangeReal forceRange = new RangeReal(double.NegativeInfinity, double.PositiveInfinity);
        public void setSpeed(double value) => speed = value;
        public void setForceRange(RangeReal range) => forceRange = range;
    }

    public class Lock1D : ElementaryConstraint
    {
        internal double position;
        internal RangeReal forceRange = new RangeReal(double.NegativeInfinity, double.PositiveInfinity);
        internal bool Finite => !double.IsInfinity(forceRange.Lower) || !double.IsInfinity(forceRange.Upper);
    }

    public class Range1D : ElementaryConstraint
    {
        internal double lower = double.NegativeInfinity, upper = double.PositiveInfinity;
    }

    internal sealed class Dof
    {
        internal double value, speed;
        internal Motor1D motor = new Motor1D();
        internal Lock1D lockController = new Lock1D();
        internal Range1D range = new Range1D();
        internal bool rolls;
        internal double rolling;

        internal void Step(double dt)
        {
            if (dt <= 0) return;
            double next = value;
            if (lockController.enabled && !(rolls && lockController.Finite))
                next = value + (lockController.position - value) * (lockController.damping > dt ? dt / lockController.damping : 1);
            else if (rolls)
                next = value + rolling * dt;
            else if (motor.enabled && !(motor.speed == 0 && motor.lockedAtZeroSpeed))
                next = value + motor.speed * dt;
            if (range.enabled) next = Math.Max(range.lower, Math.Min(range.upper, next));
            speed = (next - value) / dt;
            value = next;
            rolls = false;
        }
    }

    public class Constraint
    {
        internal readonly Dof[] dofs;
        internal RigidBody body1, body2;
        internal Vec3 axis = new Vec3(0, 0, 1);
        internal Constraint(int dofCount)
        {
            dofs = new Dof[dofCount];
            for (int i = 0; i < dofCount; i++) dofs[i] = new Dof();
        }
        public Hinge asHinge() => this as Hinge;
        public Prismatic asPrismatic() => this as Prismatic;
        internal void Step(double dt) { foreach (var d in dofs) d.Step(dt); }
    }

    public class Constraint1DOF : Constraint
    {
        internal Constraint1DOF() : base(1) { }
        public Motor1D getMotor1D() => dofs[0].motor;
        public double getCurrentSpeed() => dofs[0].speed;
    }

    public class Hinge : Constraint1DOF
    {
        internal readonly Frame frame;
        internal bool driven;
        internal double driveSpeed, lineBrake;
        internal Hinge() { }
        public Hinge(RigidBody body, Frame frame) { body1 = body; this.frame = frame; }

        internal double MotorBrake()
        {
            var motor = getMotor1D();
            if (!motor.enabled || motor.speed != 0) return 0;
            return Math.Min(Math.Abs(motor.forceRange.Lower), Math.Abs(motor.forceRange.Upper));
        }

        internal double LockBrake()
        {
            var brake = dofs[0].lockController;
            if (!brake.enabled || !brake.Finite) return 0;
            return Math.Min(Math.Abs(brake.forceRange.Lower), Math.Abs(brake.forceRange.Upper));
        }

        internal bool MotorDrives()
        {
            var motor = getMotor1D();
            return motor.enabled && motor.speed != 0 && (motor.speed > 0 ? motor.forceRange.Upper > 0 : motor.forceRange.Lower < 0);
        }
    }

    public class Prismatic : Constraint1DOF
    {
        internal Prismatic() { }
    }

    public class LockJoint : Constraint
    {
        internal LockJoint() : base(0) { }
    }

    internal sealed class CylindricalJoint : Constraint
    {
        internal CylindricalJoint() : base(2) { }
    }
}
