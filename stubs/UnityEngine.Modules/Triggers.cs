// Stands in for the trigger part of Unity's physics (PhysX): after each physics step, a trigger collider and another
// collider whose boxes (Collider.bounds) begin or cease to overlap get OnTriggerEnter or OnTriggerExit, on the
// behaviours of both objects, as Unity sends them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Triggers
    {
        static readonly HashSet<(Collider trigger, Collider other)> inside = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Unlike Unity, neither collider needs a Rigidbody for a pair to trigger.
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders)
                    if (other != trigger && other.gameObject != trigger.gameObject && !(other.isTrigger && now.Contains((other, trigger)))
                        && trigger.bounds.Intersects(other.bounds))
                        now.Add((trigger, other));
            foreach (var pair in now.Where(p => !inside.Contains(p)).ToList()) Send(pair, "OnTriggerEnter");
            foreach (var pair in inside.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit");
            inside.Clear();
            inside.UnionWith(now);
        }

        static void Send((Collider trigger, Collider other) pair, string message)
        {
            Send(pair.trigger, pair.other, message);
            Send(pair.other, pair.trigger, message);
        }

        static void Send(Collider to, Collider about, string message)
        {
            if (!to || !about) return;
            // Unity also sends trigger messages to disabled behaviours; this stub skips them.
            foreach (var mb in to.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
            {
                try { EngineLoop.Call(mb, message, about); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            }
        }
    }
}
