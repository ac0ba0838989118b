// Stands in for AGX Dynamics' contacts of wheels on the ground (agxSDK): no contacts here, so a body on wheels (the
// connected body of hinges whose reference body is round) moves along its forward axis at its wheels' rim speed: the
// speed of a power line or of the wheel's own motor, slowed by its brakes (a motor held at rest, a lock of finite force).
using System;
using System.Collections.Generic;
using System.Linq;
using agx;

namespace agxSDK
{
    internal static class Wheels
    {
        const double DriveTime = 1.5;
        const double RollingResistance = 0.3;

        internal static void Roll(List<agx.Constraint> constraints, double dt)
        {
            foreach (var vehicle in constraints.OfType<Hinge>().Where(h => h.body2 != null && h.body1 != null && h.body1.Radius() > 0).GroupBy(h => h.body2))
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
                chassis.setVelocity(velocity);
                foreach (var constraint in constraints)
                    if (constraint.body2 == chassis && constraint.body1 != null) constraint.body1.setVelocity(velocity);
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
    }
}
