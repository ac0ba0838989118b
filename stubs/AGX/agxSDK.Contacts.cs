// Stands in for AGX Dynamics' contacts, in their smallest form (no solver, no contact forces): a sensor box reports the
// boxes of other bodies that enter and leave it to the contact listeners (impact, contact while in, then separation), two
// solid boxes of different bodies report where they run into each other, and a free box (a dynamic body that no
// constraint holds) rests on the highest box under its centre, moving with it (a box that rises under it lifts it); with
// no box under it, it stays where it is.
using System;
using System.Collections.Generic;
using System.Linq;
using agx;
using agxCollide;

namespace agxSDK
{
    internal class Contacts
    {
        const double Reach = 0.05;
        readonly HashSet<(Geometry, Geometry)> touching = new HashSet<(Geometry, Geometry)>();
        double time;

        internal void Step(List<RigidBody> bodies, List<Constraint> constraints, List<ContactEventListener> listeners, double dt)
        {
            time += dt;
            var boxes = bodies.Where(b => b.enabled).SelectMany(b => b.geometries).Where(g => g.halfExtents.HasValue).ToList();
            // The body's geometry first, the sensor's second, as the zones and merge-split sensors read them
            foreach (var sensor in boxes.Where(g => g.sensor))
                foreach (var other in boxes.Where(g => !g.sensor && g.body != sensor.body))
                    Report(other, sensor, Depth(other, sensor) >= 0, listeners);
            // Two solid boxes of different bodies meet when one enters the other deeper than a resting box sits (a box
            // resting on another is support, not an impact), and part when they no longer overlap; two static bodies
            // never meet
            var solid = boxes.Where(g => !g.sensor).ToList();
            for (int i = 0; i < solid.Count; i++)
                for (int j = i + 1; j < solid.Count; j++)
                {
                    Geometry a = solid[i], b = solid[j];
                    if (a.body == b.body || a.body.motionControl == RigidBody.MotionControl.STATIC && b.body.motionControl == RigidBody.MotionControl.STATIC)
                        continue;
                    double depth = Depth(a, b);
                    Report(a, b, touching.Contains((a, b)) ? depth >= 0 : depth > Reach, listeners);
                }
            var held = new HashSet<RigidBody>(constraints.SelectMany(c => new[] { c.body1, c.body2 }));
            foreach (var box in boxes.Where(g => !g.sensor && g.body.motionControl == RigidBody.MotionControl.DYNAMICS && !held.Contains(g.body)))
            {
                Vec3 centre = box.body.getPosition(), half = Half(box);
                double bottom = centre.y - half.y;
                var support = boxes.Where(g => !g.sensor && g.body != box.body && Under(g, centre))
                    .Select(g => (g, top: g.body.getPosition().y + Half(g).y))
                    .Where(s => s.top >= bottom - Reach && s.top <= bottom + Reach)
                    .OrderByDescending(s => s.top).FirstOrDefault();
                if (support.g == null) continue;
                box.body.setPosition(new Vec3(centre.x, support.top + half.y, centre.z));
                box.body.setVelocity(support.g.body.getVelocity());
            }
        }

        void Report(Geometry a, Geometry b, bool overlap, List<ContactEventListener> listeners)
        {
            if (overlap && touching.Add((a, b)))
                Tell(listeners, ContactEventListener.ActivationMask.IMPACT, a, b, l => l.impact(time, new GeometryContact(a, b)));
            else if (overlap)
                Tell(listeners, ContactEventListener.ActivationMask.CONTACT, a, b, l => l.contact(time, new GeometryContact(a, b)));
            else if (touching.Remove((a, b)))
                Tell(listeners, ContactEventListener.ActivationMask.SEPARATION, a, b, l => l.separation(time, new GeometryPair(a, b)));
        }

        static void Tell(List<ContactEventListener> listeners, ContactEventListener.ActivationMask bit, Geometry a, Geometry b, Action<ContactEventListener> call)
        {
            foreach (var l in listeners.Where(l => (l.mask & (int)bit) != 0 && Filtered(l, a, b)).ToArray())
                call(l);
        }

        static bool Filtered(ContactEventListener l, Geometry a, Geometry b) => l.filter == null || l.filter.geometry == a || l.filter.geometry == b;

        static Vec3 Half(Geometry g)
        {
            Vec3 h = g.halfExtents.Value;
            Quat q = g.body.getRotation();
            Vec3 x = Quat.Rotate(q, new Vec3(h.x, 0, 0)), y = Quat.Rotate(q, new Vec3(0, h.y, 0)), z = Quat.Rotate(q, new Vec3(0, 0, h.z));
            return new Vec3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }

        // How deep the two boxes overlap along their least overlapping axis (negative: apart)
        static double Depth(Geometry a, Geometry b)
        {
            Vec3 d = Vec3.Minus(a.body.getPosition(), b.body.getPosition()), ha = Half(a), hb = Half(b);
            return Math.Min(ha.x + hb.x - Math.Abs(d.x), Math.Min(ha.y + hb.y - Math.Abs(d.y), ha.z + hb.z - Math.Abs(d.z)));
        }

        static bool Under(Geometry g, Vec3 point)
        {
            Vec3 local = Quat.Rotate(Quat.Conjugate(g.body.getRotation()), Vec3.Minus(point, g.body.getPosition())), h = g.halfExtents.Value;
            return Math.Abs(local.x) <= h.x && Math.Abs(local.z) <= h.z;
        }
    }
}
