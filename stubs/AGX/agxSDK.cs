// Stands in for AGX Dynamics (agxSDK): the simulation stepping bodies, constraints and power lines; the contact listeners hear the boxes' contacts (agxSDK.Contacts).
using System.Collections.Generic;
using System.Linq;
using agxCollide;

namespace agxSDK
{
    public class Simulation
    {
        double timeStep = 1.0 / 60.0;
        readonly List<agx.RigidBody> bodies = new List<agx.RigidBody>();
        readonly List<agx.Constraint> constraints = new List<agx.Constraint>();
        readonly List<agxPowerLine.PowerLine> powerLines = new List<agxPowerLine.PowerLine>();
        readonly List<ContactEventListener> listeners = new List<ContactEventListener>();
        readonly Contacts contacts = new Contacts();

        public double getTimeStep() => timeStep;
        internal void setTimeStep(double dt) => timeStep = dt;

        public bool add(agx.Constraint constraint) => Add(constraints, constraint);
        public bool add(agxPowerLine.PowerLine powerLine)
        {
            if (powerLine != null) powerLine.simulation = this;
            return Add(powerLines, powerLine);
        }
        internal IEnumerable<agx.Hinge> Hinges() => constraints.OfType<agx.Hinge>();
        public bool remove(agxPowerLine.PowerLine powerLine) => powerLines.Remove(powerLine);
        public bool addEventListener(ContactEventListener listener) => Add(listeners, listener);
        public bool removeEventListener(ContactEventListener listener) => listeners.Remove(listener);
        internal bool add(agx.RigidBody body) => Add(bodies, body);
        internal bool remove(agx.RigidBody body) => bodies.Remove(body);
        public bool remove(agx.Constraint constraint) => constraints.Remove(constraint);

        static bool Add<T>(List<T> list, T item)
        {
            if (item == null || list.Contains(item)) return false;
            list.Add(item);
            return true;
        }

        internal void stepForward()
        {
            foreach (var p in powerLines.ToArray()) p.Step(timeStep);
            Wheels.Roll(constraints, timeStep);
            foreach (var c in constraints.ToArray()) c.Step(timeStep);
            Linkages.Follow(constraints, timeStep);
            foreach (var b in bodies.ToArray()) b.Step(timeStep);
            contacts.Step(bodies, constraints, listeners, timeStep);
        }
    }

    public class ContactEventListener
    {
        public enum KeepContactPolicy { KEEP_CONTACT, REMOVE_CONTACT, REMOVE_CONTACT_IMMEDIATELY }
        public enum ActivationMask { IMPACT = 1, CONTACT = 2, SEPARATION = 4 }

        internal int mask = 7;
        internal GeometryFilter filter;
        public void setMask(int value) => mask = value;
        public void setFilter(GeometryFilter value) => filter = value;
        /// <summary>
        /// This stub's contact step discards the returned policy, so REMOVE_CONTACT keeps the
        /// contact here, whereas AGX removes it.
        /// </summary>
        public virtual KeepContactPolicy impact(double time, GeometryContact contact) => KeepContactPolicy.KEEP_CONTACT;
        public virtual KeepContactPolicy contact(double time, GeometryContact contact) => KeepContactPolicy.KEEP_CONTACT;
        public virtual void separation(double time, GeometryPair pair) { }
    }

    public class GeometryFilter
    {
        internal readonly Geometry geometry;
        public GeometryFilter(Geometry geometry) { this.geometry = geometry; }
    }

    public static class MergeSplitHandler
    {
        /// <summary>
        /// Always returns false and never splits anything, unlike AGX, which splits a merged body.
        /// </summary>
        public static bool split(agx.RigidBody body) => false;
    }
}
