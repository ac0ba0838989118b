// Stands in for AGX Dynamics (agxPowerLine): units and connectors that record their connections; a power line steps the
// engines added to it and turns the hinges of its actuators at the engine's speed through the ratios of its gears.
using System;
using System.Collections.Generic;
using System.Linq;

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
        public agx.RigidBody getOrReserveBody() => body ??= new agx.RigidBody();
        internal agx.RigidBody Body => body;
        public agx.Vec3 getWorldDirection() => agx.Vec3.Z_AXIS();
    }

    public class TranslationalDimension : PhysicalDimension { }

    public class RotationalUnit : Unit
    {
        readonly RotationalDimension dimension = new RotationalDimension();
        public RotationalDimension getRotationalDimension() => dimension;
    }

    public class RotationalActuator : Unit
    {
        internal readonly agx.Hinge hinge;
        public RotationalActuator(agx.Hinge hinge) { this.hinge = hinge; }
    }

    public class PowerLine
    {
        readonly List<Unit> units = new List<Unit>();
        internal agxSDK.Simulation simulation;
        public bool add(Unit unit)
        {
            if (unit == null || units.Contains(unit)) return false;
            units.Add(unit);
            return true;
        }
        internal void Step(double dt)
        {
            foreach (var u in units.ToArray())
                if (u is agxDriveTrain.CombustionEngine engine)
                {
                    engine.Step(dt);
                    Brake(engine);
                    Drive(engine);
                }
        }

        // From the engine outward: a gear divides the speed by its ratio (0 is neutral), a disengaged clutch carries
        // nothing; an actuator's hinge is driven at what reaches it.
        static void Drive(agxDriveTrain.CombustionEngine engine)
        {
            double omega = engine.getRPM() * Math.PI / 30;
            var visited = new HashSet<Component> { engine };
            var queue = new Queue<(Component, double)>();
            queue.Enqueue((engine, 1));
            while (queue.Count > 0)
            {
                var (component, ratio) = queue.Dequeue();
                foreach (var next in component.connections)
                {
                    if (!visited.Add(next) || next is agxDriveTrain.CombustionEngine) continue;
                    double r = ratio;
                    if (next is agxDriveTrain.Gear gear)
                    {
                        if (gear.getGearRatio() == 0) continue;
                        r *= gear.getGearRatio();
                    }
                    else if (next is agxDriveTrain.DryClutch clutch && !clutch.Transmits) continue;
                    else if (next is RotationalActuator actuator)
                    {
                        actuator.hinge.driven = true;
                        actuator.hinge.driveSpeed = omega / r;
                        continue;
                    }
                    queue.Enqueue((next, r));
                }
            }
        }

        // Every actuator of the line takes the brakes that hold the shafts beside it (hinges on their bodies).
        void Brake(agxDriveTrain.CombustionEngine engine)
        {
            var all = new HashSet<Component> { engine };
            var queue = new Queue<Component>(all);
            while (queue.Count > 0)
                foreach (var next in queue.Dequeue().connections)
                    if (all.Add(next)) queue.Enqueue(next);
            foreach (var actuator in all.OfType<RotationalActuator>())
                foreach (var shaft in actuator.connections.OfType<RotationalUnit>())
                    foreach (var hinge in simulation?.Hinges() ?? Enumerable.Empty<agx.Hinge>())
                        if (hinge.body1 != null && hinge.body1 == shaft.getRotationalDimension().Body)
                            actuator.hinge.lineBrake += hinge.MotorBrake();
        }
    }
}
