/*
 * Builds the road-wheeled excavator: registers its infraction filter, then passes Pieces a physics
 * builder and an input rig for the arm and the tracks. The builder puts an "Excavator" object on
 * the frame with its hydraulic lock, gearbox, wheel steering, wheel drivetrain and arm controller,
 * and fills their private fields by name through SetField. It also creates the road wheels, their
 * axles and steering joints, and the arm's cylinders and hinges. RoadWheelsExcavatorState gives
 * the log a line on track inputs and steer angles.
 */
using System.Collections.Generic;
using System.Linq;
using AGXUnity;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        public const string RoadWheelsExcavator = "JCB_220X";

        static MotorVehiclePieceCollection RoadWheelsExcavatorPieces(System.Func<string, GameObject> prefab)
        {
            // Its free practice scores the excavators' infraction (driving with the arm or boom deployed)
            Resources.Register(UserVehicleHelper.InfractionsFolder + RoadWheelsExcavator, Infractions.Filter(InfractionId.DrivingWithArmOrBoomDeployedAGX));
            return Pieces(prefab, RoadWheelsExcavator, UserVehicleId.JCB_220X, RoadWheelsExcavatorPhysics,
                Rig(new ExcavatorComponentInput(), new TracksComponentInput()));
        }

        static GameObject RoadWheelsExcavatorPhysics(GameObject go)
        {
            // Frame returns the machine's body root and, through the out parameter, the chassis to
            // which every axle, steering joint and arm hinge below is attached.
            var fake = Frame(go, out var chassis, 22000f);
            var machine = new GameObject("Excavator");
            machine.transform.SetParent(go.transform, false);
            machine.AddComponent<HydraulicLock>();
            var gearbox = machine.AddComponent<ExcavatorGearBox>();
            // The throttle wheel's gear on 0.2 m road wheels: about 5.5 km/h at the top
            gearbox.minGearRatio = 9f;
            gearbox.maxGearRatio = 18f;
            var steering = machine.AddComponent<ExcavatorWheelsSteering>();
            steering.wheelSteerMod = 0.3f;
            var drivetrain = machine.AddComponent<ExcavatorDriveTrainWheels>();
            // JCB Ecomax: idles at 800 rpm, rated at 1800 rpm
            DriveTrain(drivetrain, 800, 1800, 0.0048, 5.5f, chassis);
            // Nine road wheels a side, 2.4 m across, from 2 m ahead to 2 m behind; the first and last of each side steer
            foreach (var side in new[] { "left", "right" })
                SetField(drivetrain, side + "Wheels", Enumerable.Range(0, 9).Select(i => Axle(fake, side + "RoadWheelAxle" + i,
                    Wheel(fake, side + "RoadWheel" + i, 0.2f, side == "left" ? -1.2f : 1.2f, 2f - 0.5f * i), chassis)).ToArray());
            // Finds the wheel body by its name among the frame's children, so it works only after
            // the loop above has created wheels named leftRoadWheel0 to rightRoadWheel8; an
            // unknown name throws.
            Constraint[] Steer(string name, string wheel)
            {
                var joint = Vehicles.Steer(Joint(fake, ConstraintType.CylindricalJoint, name), fake.transform.Find(wheel).GetComponent<RigidBody>(), chassis, -90f);
                // With its angular lock enabled, the joint holds the wheel at a steer angle. Each
                // steering field takes an array, so a one-element array is returned.
                joint.GetController<LockController>(Constraint.ControllerType.Angular).Enable = true;
                return new[] { joint };
            }
            // Wheel 0 sits at z = 2 m and wheel 8 at z = 2 - 0.5 * 8 = -2 m, so these are the
            // first and last road wheels of each side.
            steering.leftFrontCylindricalJoint = Steer("LeftFrontSteer", "leftRoadWheel0");
            steering.leftbackCylindricalJoint = Steer("LeftBackSteer", "leftRoadWheel8");
            steering.rightFrontCylindricalJoint = Steer("RightFrontSteer", "rightRoadWheel0");
            steering.rightbackCylindricalJoint = Steer("RightBackSteer", "rightRoadWheel8");
            // The throttle reference runs from half to full.
            drivetrain.minThrottleReference = 0.5f;
            drivetrain.maxThrottleReference = 1f;
            // Each track's Animator sits on an empty part at the frame's origin.
            drivetrain.leftTrackAnim = Part(fake.transform, "LeftTrack", Vector3.zero).AddComponent<Animator>();
            drivetrain.rightTrackAnim = Part(fake.transform, "RightTrack", Vector3.zero).AddComponent<Animator>();

            // The arm controller reaches the drivetrain and every joint through private fields,
            // set by name.
            var arm = machine.AddComponent<TracksExcavatorController>();
            SetField(arm, "excavatorDriveTrain", drivetrain);
            SetField(arm, "SwingHinge", Joint(fake, ConstraintType.Hinge, "Swing"));
            var boom = Cylinder(fake, "BoomCylinder", 0f, 1.4f);
            var stick = Cylinder(fake, "StickCylinder", 0f, 1.6f);
            SetField(arm, "BoomPrismatic", boom);
            SetField(arm, "StickPrismatic", stick);
            SetField(arm, "BucketPrismatic", Cylinder(fake, "BucketCylinder", 0f, 1.1f));
            SetField(arm, "_boomHinge", ArmHinge(fake, chassis, boom, "BoomHinge", -1.0f));
            SetField(arm, "_stickHinge", ArmHinge(fake, chassis, stick, "StickHinge", -1.2f));
            SetField(arm, "_bucketHinge", Joint(fake, ConstraintType.Hinge, "BucketHinge"));
            return go;
        }

        /// <summary>
        /// An iterator that yields nothing unless the vehicle's ITracksAGX is this wheel drivetrain
        /// (the type test also rejects null). The steer angles come from the joints' angular
        /// controllers and are turned from radians into degrees.
        /// </summary>
        static IEnumerable<string> RoadWheelsExcavatorState(IVehicle vehicle)
        {
            if (vehicle.GetInteriorComponent<ITracksAGX>() is ExcavatorDriveTrainWheels tracks)
                yield return string.Format(System.Globalization.CultureInfo.InvariantCulture, "tracks L {0:F1} R {1:F1}", tracks.LeftTrackInput, tracks.RightTrackInput)
                    + StateLog.Angle(vehicle, "LeftFrontSteer", Constraint.ControllerType.Angular, ", road wheels steer front {0:F0} deg", Mathf.Rad2Deg)
                    + StateLog.Angle(vehicle, "LeftBackSteer", Constraint.ControllerType.Angular, " back {0:F0} deg", Mathf.Rad2Deg);
        }
    }
}
