using System.Collections.Generic;
using AGXUnity;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Input;

namespace Host
{
    public static partial class Vehicles
    {
        // The cockpit of the forklift: key, throttle, brake and parking brake, steering wheel, hare and turtle, fork levers
        static System.Action<GameObject> ForkliftRig() => Rig(
            new ThrotleComponentInput { ThrotleAxis = RewiredActions.Vehicle_Throttle },
            new BrakesComponentInput { BrakeAxis = RewiredActions.Vehicle_Brake, HandBrakeAxis = RewiredActions.Vehicle_Handbrake },
            new SteerComponentInput { WheelAxis = RewiredActions.Vehicle_Wheel },
            new RabbitTurtleInput(),
            new LifterComponentInput());

        static GameObject ForkliftPhysics(GameObject go)
        {
            var fake = Frame(go, out var chassis, 3600f);
            Contacts.ForkliftChassis(chassis);
            // The wheels 1.7 m apart, 1 m across
            var frontLeft = Axle(fake, "FrontLeftAxle", Wheel(fake, "FrontLeftWheel", 0.35f, -0.5f, 0.8f), chassis);
            var frontRight = Axle(fake, "FrontRightAxle", Wheel(fake, "FrontRightWheel", 0.35f, 0.5f, 0.8f), chassis);
            var rearLeft = Wheel(fake, "RearLeftWheel", 0.3f, -0.45f, -0.9f);
            var rearRight = Wheel(fake, "RearRightWheel", 0.3f, 0.45f, -0.9f);
            Axle(fake, "RearLeftAxle", rearLeft, chassis);
            Axle(fake, "RearRightAxle", rearRight, chassis);
            // The rear wheels steer, each held at its angle by its lock
            var rearLeftSteer = Steer(Limited(fake, "RearLeftSteer", -1.1f, 1.1f), rearLeft, chassis, -90f);
            var rearRightSteer = Steer(Limited(fake, "RearRightSteer", -1.1f, 1.1f), rearRight, chassis, -90f);
            foreach (var steerJoint in new[] { rearLeftSteer, rearRightSteer })
                steerJoint.GetController<LockController>().Enable = true;

            var machine = new GameObject("Forklift");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<InchingPedal>();
            var powerTrain = machine.AddComponent<PowerTrainAGX>();
            // Toyota 4Y engine: idles at 750 rpm, 2600 rpm at the top; one forward speed of the torque converter
            SetField(powerTrain, "powerTrain", new PowerTrain { IdleRPM = 750f, MaxRPM = 2600f, MaxTorque = 180f, GearRatios = new[] { -20f, 0f, 20f }, gear = 2 });
            powerTrain.TractionAxis = new List<Constraint> { frontLeft, frontRight };
            var brakes = machine.AddComponent<BrakeSystemAGX>();
            brakes.brakesList = new List<BrakeAGX> { new BrakeAGX { goBrakeAxle = frontLeft, MaxBrakeTorqueConfig = 6000 }, new BrakeAGX { goBrakeAxle = frontRight, MaxBrakeTorqueConfig = 6000 } };
            var steer = machine.AddComponent<SteerAxleAGX>();
            steer.angleLeftWheels = rearLeftSteer;
            steer.angleRightWheels = rearRightSteer;
            ForkliftWheels(machine, fake);
            ForkliftVisualMap(machine, fake);

            // The mast: the carriage lifts 3 m on its cylinder, the mast tilts back and forth, the carriage shifts sideways
            var forks = machine.AddComponent<ForkliftController>();
            forks.LiftPrismatic = Cylinder(fake, "LiftCylinder", 0f, 3f);
            forks.TiltHinge = Limited(fake, "MastTilt", -0.1f, 0.2f);
            forks.SideShiftPrismatic = Ranged(fake, ConstraintType.Prismatic, "SideShift", -0.1f, 0.1f);
            return go;
        }
    }
}
