// Stands in for AGX Dynamics' solver of closed linkages (agxSDK): with no solver here, a hinge whose two bodies
// cylinders (prismatics) also join, and that neither its lock nor its motor moves, follows those cylinders: its angle
// spans its range as their extension spans theirs, and its reference body (a dump body, a bucket) turns by that angle
// about the hinge's axis on the connected body (the chassis); a hinge between two bodies that no cylinder spans turns its
// reference body by its own angle.
using System.Collections.Generic;
using System.Linq;
using agx;

namespace agxSDK
{
    internal static class Linkages
    {
        internal static void Follow(List<agx.Constraint> constraints, double dt)
        {
            // a kinematic body goes only where it is put
            foreach (var hinge in constraints.OfType<Hinge>().Where(h => h.body1 != null && h.body2 != null && h.body1.motionControl == RigidBody.MotionControl.DYNAMICS))
            {
                var dof = hinge.dofs[0];
                var cylinders = constraints.OfType<Prismatic>().Where(p => Joins(p, hinge) && Finite(p.dofs[0].range)).ToList();
                // A hinge that no cylinder spans, its reference body not a wheel (a circle, a turntable): that body
                // turns by the hinge's angle, wherever its motor or lock has moved it
                if (cylinders.Count == 0 && hinge.body1.Radius() <= 0)
                    hinge.body1.setRotation(Quat.Mul(hinge.body2.getRotation(), AxisAngle(hinge.axis, dof.value)));
                if (dof.lockController.enabled || (dof.motor.enabled && dof.motor.speed != 0) || !Finite(dof.range) || cylinders.Count == 0)
                    continue;
                double travel = cylinders.Sum(c => c.dofs[0].range.upper - c.dofs[0].range.lower);
                double extension = cylinders.Sum(c => c.dofs[0].value - c.dofs[0].range.lower);
                // The angle follows the cylinders' summed extension linearly, where AGX solves the
                // linkage's geometry: range 0 to 1 rad, travel 0.5 and extension 0.25 give 0.5
                // rad.
                double angle = dof.range.lower + (dof.range.upper - dof.range.lower) * (travel > 0 ? extension / travel : 0);
                dof.speed = dt > 0 ? (angle - dof.value) / dt : 0;
                dof.value = angle;
                hinge.body1.setRotation(Quat.Mul(hinge.body2.getRotation(), AxisAngle(hinge.axis, angle)));
            }
        }

        static bool Joins(agx.Constraint c, Hinge hinge) =>
            (c.body1 == hinge.body1 && c.body2 == hinge.body2) || (c.body1 == hinge.body2 && c.body2 == hinge.body1);

        static bool Finite(Range1D range) => range.enabled && !double.IsInfinity(range.lower) && !double.IsInfinity(range.upper);

        static Quat AxisAngle(Vec3 axis, double angle)
        {
            double length = axis.length(), s = System.Math.Sin(angle / 2) / (length > 0 ? length : 1);
            return new Quat(axis.x * s, axis.y * s, axis.z * s, System.Math.Cos(angle / 2));
        }
    }
}
