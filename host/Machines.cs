using System.Collections.Generic;
using AGXUnity;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    /// <summary>
    /// The machines of the vehicle database besides the dumper, each built in code like the dumper with the least that
    /// its components read: its physics (AGX bodies, the joints of its drive and of its work tool), its components and
    /// its input rig.
    /// </summary>
    public static partial class Vehicles
    {
        public const string Excavator = "CAT_374";

        /// <summary>The machines that the exercise's VEHICLE_TYPE may name, besides the dumper and the forklift.</summary>
        static IEnumerable<MotorVehiclePieceCollection> Machines(System.Func<string, GameObject> prefab)
        {
            yield return Pieces(prefab, Excavator, UserVehicleId.CAT_374, ExcavatorPhysics, root =>
            {
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new ExcavatorComponentInput(),
                    new TracksComponentInput(),
                });
                root.AddComponent<StateLog>();
            });
        }

        // The CAT 374 tracked excavator: the chassis rolls on its two sprockets, driven through the torque converter,
        // the gear of the throttle wheel and a clutch and gear a side; the upper structure swings on a hinge, and the
        // boom, stick and bucket cylinders move the arm.
        static GameObject ExcavatorPhysics(GameObject go)
        {
            go.AddComponent<ConfigurableVehicle>();
            var fake = new GameObject("FakeVehicle");
            fake.transform.SetParent(go.transform, false);
            var chassis = Body(fake, "Chassis");
            chassis.MassProperties.Mass.UserValue = 75000f;
            chassis.MassProperties.Mass.UseDefault = false;
            go.AddComponent<AlgoryxInternalInterfaces>().AlgoryxPhysicsRigidbody = chassis.transform;
            go.AddComponent<InclinometerAGX>();
            Mesh(go);
            var leftSprocket = Axle(fake, "LeftSprocket", Wheel(fake, "LeftTrackSprocket", 0.45f), chassis);
            var rightSprocket = Axle(fake, "RightSprocket", Wheel(fake, "RightTrackSprocket", 0.45f), chassis);
            var swing = Joint(fake, ConstraintType.Hinge, "Swing");
            var boom = Cylinder(fake, "BoomCylinder", 0f, 1.8f);
            var stick = Cylinder(fake, "StickCylinder", 0f, 2.0f);
            var bucket = Cylinder(fake, "BucketCylinder", 0f, 1.4f);

            var machine = new GameObject("Excavator");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<HydraulicLock>();
            var gearbox = machine.AddComponent<ExcavatorGearBox>();
            // The throttle wheel's gear: from 200 (slowest) to 100
            gearbox.minGearRatio = 100f;
            gearbox.maxGearRatio = 200f;
            var drivetrain = machine.AddComponent<ExcavatorDriveTrain>();
            SetField(drivetrain, "_parameters", Engine(700, 1800, 0.018));
            SetField(drivetrain, "_minRPM", 700f);
            SetField(drivetrain, "_maxRPM", 1800f);
            SetField(drivetrain, "rpmAnimModifier", 0.5f);
            SetField(drivetrain, "maxSpeed", 5f);
            SetField(drivetrain, "_bodyRigidbody", chassis);
            SetField(drivetrain, "_leftSprocket", leftSprocket);
            SetField(drivetrain, "_rightSprocket", rightSprocket);
            drivetrain.minThrottleReference = 0.5f;
            drivetrain.maxThrottleReference = 1f;

            var arm = machine.AddComponent<ExcavatorController>();
            SetField(arm, "SwingHinge", swing);
            SetField(arm, "BoomPrismatic", boom);
            SetField(arm, "StickPrismatic", stick);
            SetField(arm, "BucketPrismatic", bucket);
            return go;
        }

        static CombustionParametersScriptableObject Engine(double idle, double maxPower, double displacement)
        {
            var engine = ScriptableObject.CreateInstance<CombustionParametersScriptableObject>();
            engine.idleRPM = idle;
            engine.maxPowerRPM = maxPower;
            engine.displacementVolume = displacement;
            return engine;
        }

        // A hydraulic cylinder: moved by its target speed between its limits
        static Constraint Cylinder(GameObject parent, string name, float min, float max)
        {
            var cylinder = Joint(parent, ConstraintType.Prismatic, name);
            cylinder.GetController<RangeController>().Range = new AGXUnity.RangeReal(min, max);
            cylinder.GetController<RangeController>().Enable = true;
            return cylinder;
        }
    }
}
