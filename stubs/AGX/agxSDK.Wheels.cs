// Stands in for AGX Dynamics' contacts of wheels on the ground (agxSDK): no contacts here, so a body on wheels (the
// connected body of hinges whose reference body is round) moves along its forward axis at its wheels' rim speed: the
// speed of a power line or of the wheel's own motor, slowed by its brakes (a motor held at rest, a lock of finite force).
// It turns about its upright axis as its steered wheels (a cylindrical joint or an upright hinge from a wheel to it) point
// them over their distance to its other wheels, as its articulation (an upright hinge from a frame to it, wheels ahead
// of the frame and behind it) bends, and as its wheels' rim speeds differ across it (tracks, a skid steer).
using System;
using System.Collections.Generic;
using System.Linq;
using agx;

namespace agxSDK
{
    internal static class Wheels
    {
        const double DriveTime = 1.5;
        const double TurnTime = 0.3;
        const double RollingResistance = 0.3;

        internal static void Roll(List<agx.Constraint> constraints, double dt)
        {
            foreach (var vehicle in constraints.OfType<Hinge>().Where(h => h.body2 != null && h.body1 != null && h.body1.Radius() > 0 && !Upright(h)).GroupBy(h => h.body2))
            {
                var chassis = vehicle.Key;
                Vec3 forward = chassis.Forward();
                double speed = Vec3.Dot(chassis.getVelocity(), forward);
                var driven = vehicle.Where(h => h.driven || h.MotorDrives()).ToList();
                if (driven.Count > 0)
                    speed += (driven.Average(h => (h.driven ? h.driveSpeed : h.getMotor1D().speed) * h.body1.Radius()) - speed) * Math.Min(1, dt / DriveTime);
                double braking = vehicle.Sum(h => (h.lineBrake + h.MotorBrake() + h.LockBrake()) / h.body1.Radius()) / Math.Max(chassis.mass, 1e-6) * dt
                    + (driven.Count == 0 ? RollingResistance * dt : 0);
                speed = Math.Abs(speed) <= braking ? 0 : speed - Math.Sign(speed) * braking;
                var velocity = Vec3.Times(forward, speed);
                Vec3 up = Quat.Rotate(chassis.getRotation(), new Vec3(0, 1, 0));
                double turn = Vec3.Dot(chassis.getAngularVelocity(), up);
                turn += (Turn(constraints, vehicle.ToList(), chassis, speed) - turn) * Math.Min(1, dt / TurnTime);
                var omega = Vec3.Times(up, turn);
                chassis.setVelocity(velocity);
                chassis.setAngularVelocity(omega);
                foreach (var constraint in constraints)
                    if (constraint.body2 == chassis && constraint.body1 != null)
                    {
                        constraint.body1.setVelocity(Vec3.Plus(velocity, Vec3.Cross(omega, Vec3.Minus(constraint.body1.getPosition(), chassis.getPosition()))));
                        constraint.body1.setAngularVelocity(omega);
                    }
                foreach (var wheel in vehicle)
                {
                    wheel.dofs[0].rolls = true;
                    wheel.dofs[0].rolling = speed / wheel.body1.Radius();
                    wheel.driven = false;
                    wheel.lineBrake = 0;
                }
            }
            // A driven hinge that carries no body turns at its drive's speed
            foreach (var hinge in constraints.OfType<Hinge>().Where(h => h.driven))
            {
                hinge.dofs[0].rolls = true;
                hinge.dofs[0].rolling = hinge.driveSpeed;
                hinge.driven = false;
                hinge.lineBrake = 0;
            }
        }

        // The rate (rad/s, about the chassis' up axis: positive to the left) that steer, articulation and tracks give
        static double Turn(List<agx.Constraint> constraints, List<Hinge> axles, RigidBody chassis, double speed)
        {
            double rate = 0;
            var steers = constraints.Where(c => c.body2 == chassis && c.body1 != null && c.body1.Radius() > 0
                && (c is CylindricalJoint || (c is Hinge h && Upright(h)))).ToList();
            var fixedWheels = axles.Where(a => !steers.Any(s => s.body1 == a.body1)).Select(a => Local(chassis, a.body1).z).ToList();
            double rear = fixedWheels.Count > 0 ? fixedWheels.Average() : 0;
            var steered = steers.Select(s => (Local(chassis, s.body1).z - rear, Angle(s))).Where(s => Math.Abs(s.Item1) > 0.1).ToList();
            if (steered.Count > 0)
                rate += steered.Average(s => speed * Math.Tan(s.Item2) / s.Item1);

            var wheels = axles.Select(a => Local(chassis, a.body1).z).ToList();
            foreach (var joint in constraints.OfType<Hinge>().Where(h => h.body2 == chassis && h.body1 != null && h.body1.Radius() <= 0 && Upright(h)))
            {
                double at = Local(chassis, joint.body1).z;
                var ahead = wheels.Where(z => z > at + 0.1).ToList();
                var behind = wheels.Where(z => z < at - 0.1).ToList();
                if (ahead.Count == 0 || behind.Count == 0) continue;
                double angle = Angle(joint);
                rate += speed * Math.Sin(angle) / (ahead.Average() - at + (at - behind.Average()) * Math.Cos(angle));
            }

            // A wheel's rim speed at its side: its drive's, or 0 held by its brake
            var rims = new List<(double x, double v)>();
            foreach (var axle in axles)
                if (axle.driven || axle.MotorDrives())
                    rims.Add((Local(chassis, axle.body1).x, (axle.driven ? axle.driveSpeed : axle.getMotor1D().speed) * axle.body1.Radius()));
                else if (axle.lineBrake + axle.MotorBrake() + axle.LockBrake() > 0)
                    rims.Add((Local(chassis, axle.body1).x, 0));
            if (rims.Count > 1)
            {
                double x = rims.Average(r => r.x), v = rims.Average(r => r.v);
                double spread = rims.Sum(r => (r.x - x) * (r.x - x));
                if (spread > 0.01)
                    rate -= rims.Sum(r => (r.x - x) * (r.v - v)) / spread;
            }
            return rate;
        }

        static bool Upright(agx.Constraint c) => Math.Abs(c.axis.y) > 0.7 * c.axis.length();

        // The steer's angle about the chassis' up axis
        static double Angle(agx.Constraint c) => c.dofs[c is CylindricalJoint ? 1 : 0].value * Math.Sign(c.axis.y);

        static Vec3 Local(RigidBody chassis, RigidBody body) =>
            Quat.Rotate(Quat.Conjugate(chassis.getRotation()), Vec3.Minus(body.getPosition(), chassis.getPosition()));
    }
}
