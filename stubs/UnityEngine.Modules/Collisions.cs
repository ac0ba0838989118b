// Stands in for the contact part of Unity's physics (PhysX): after each physics step, two non-trigger colliders of
// different bodies, at least one on a rigidbody, whose boxes (Collider.bounds) begin or cease to overlap get
// OnCollisionEnter or OnCollisionExit on the behaviours of both objects (and of their rigidbodies'), each with a Collision about the other: one
// contact at the overlap, its normal along the axis of least overlap, its separation minus that depth. No forces.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Collisions
    {
        static readonly Dictionary<(Collider, Collider), ContactPoint> touching = new Dictionary<(Collider, Collider), ContactPoint>();

        internal static void Step(ICollection<(Collider, Collider)> ignored)
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy).ToList();
            var bodies = colliders.Select(c => c.GetComponentInParent<Rigidbody>()).ToList();
            var boxes = colliders.Select(c => c.bounds).ToList();
            var now = new Dictionary<(Collider, Collider), ContactPoint>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !boxes[i].Intersects(boxes[j]) || ignored.Contains((colliders[i], colliders[j])))
                        continue;
                    now[(colliders[i], colliders[j])] = Contact(boxes[i], boxes[j]);
                }
            foreach (var pair in now.Where(p => !touching.ContainsKey(p.Key)).ToList()) Send(pair.Key, pair.Value, "OnCollisionEnter");
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).ToList()) Send(pair.Key, pair.Value, "OnCollisionExit");
            touching.Clear();
            foreach (var pair in now) touching[pair.Key] = pair.Value;
        }

        // The contact of box a with box b: its normal points from b to a
        static ContactPoint Contact(Bounds a, Bounds b)
        {
            int axis = 0;
            float depth = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float overlap = Mathf.Min(a.max[i], b.max[i]) - Mathf.Max(a.min[i], b.min[i]);
                if (overlap < depth) { depth = overlap; axis = i; }
            }
            var normal = Vector3.zero;
            normal[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
            return new ContactPoint { normal = normal, separation = -depth };
        }

        static void Send((Collider a, Collider b) pair, ContactPoint contact, string message)
        {
            Send(pair.a, pair.b, contact, message);
            Send(pair.b, pair.a, new ContactPoint { normal = -contact.normal, separation = contact.separation }, message);
        }

        static void Send(Collider to, Collider about, ContactPoint contact, string message)
        {
            if (!to || !about) return;
            var collision = new Collision { collider = about, contacts = new[] { contact } };
            // the collider's object, and its rigidbody's where that is another
            var body = to.GetComponentInParent<Rigidbody>();
            var behaviours = to.GetComponents<MonoBehaviour>().AsEnumerable();
            if (body != null && body.gameObject != to.gameObject) behaviours = behaviours.Concat(body.GetComponents<MonoBehaviour>());
            foreach (var mb in behaviours.Where(b => b.isActiveAndEnabled))
            {
                try { EngineLoop.Call(mb, message, collision); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            }
        }
    }
}
