// Stands in for AGX Dynamics (agxPowerLine): units and connectors that record their connections; a power line steps the engines added to it.
using System.Collections.Generic;

namespace agxPowerLine
{
    public class Component
    {
        internal readonly List<Component> connections = new List<Component>();
        public bool connect(Component other)
        {
            if (other == null || other == this) return false;
            if (!connections.Contains(other)) connections.Add(other);
            if (!other.connections.Contains(this)) other.connections.Add(this);
            return true;
        }
    }

    public class Unit : Component { }

    public class Connector : Component { }

    public class PhysicalDimension { }

    public class RotationalDimension : PhysicalDimension
    {
        agx.RigidBody body;
        /// <summary>The body that carries this rotation; created on first request.</summary>
        public agx.RigidBody getOrReserveBody() => body ??= new agx.RigidBody();
        public agx.Vec3 getWorldDirection() => agx.Vec3.Z_AXIS();
    }

    /// <summary>Named by the project's drivetrain aliases only.</summary>
    public class TranslationalDimension : PhysicalDimension { }

    public class RotationalUnit : Unit
    {
        readonly RotationalDimension dimension = new RotationalDimension();
        public RotationalDimension getRotationalDimension() => dimension;
    }

    /// <summary>Couples the power line to a hinge of the mechanical model.</summary>
    public class RotationalActuator : Unit
    {
        internal readonly agx.Hinge hinge;
        public RotationalActuator(agx.Hinge hinge) { this.hinge = hinge; }
    }

    public class PowerLine
    {
        readonly List<Unit> units = new List<Unit>();
        public bool add(Unit unit)
        {
            if (unit == null || units.Contains(unit)) return false;
            units.Add(unit);
            return true;
        }
        internal void Step(double dt)
        {
            foreach (var u in units.ToArray())
                if (u is agxDriveTrain.CombustionEngine engine) engine.Step(dt);
        }
    }
}
