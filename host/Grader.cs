/*
 * Builds the motor grader's physics prefab, its input rig, its infraction detectors and its state
 * log lines. GraderPhysics takes the scaffolding and chassis that Frame returns and adds the
 * gearbox, throttle, brakes and drive train with six wheels. It then adds the blade controller,
 * with its joints and reference transforms, and a Motograder whose fields are found again by name
 * in the same scaffolding. Every SetField call names a private field as a string, and every Find
 * names a part made earlier, so renaming either side breaks the wiring.
 */
using System.Collections.Generic;
using System.Globalization;
using AGXUnity;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Input;

namespace Host
{
    public static partial class Vehicles
    {
        public const string Grader = "CAT_120_Motograder";

        /// <summary>
        /// Throttle and steering read the Rewired axes Vehicle_Throttle and Vehicle_Wheel, and
        /// GraderComponentInput drives the blade's joints.
        /// </summary>
        static System.Action<GameObject> GraderRig() => Rig(
            new XEThrottleComponentInput { ThrottleAxis = RewiredActions.Vehicle_Throttle }, XEBrakesInput(),
            new ClutchComponentInput(), new XEGearComponentInput(), new SteerComponentInput { WheelAxis = RewiredActions.Vehicle_Wheel },
            new GraderComponentInput());

        static GameObject GraderPhysics(GameObject go)
        {
            // Every named part below is created in or looked up from the scaffolding (fake), and
            // each joint connects to the chassis body returned here.
            var fake = Frame(go, out var chassis, 15000f);
            var machine = new GameObject("Grader");
            machine.transform.SetParent(go.transform, false);
            var gearbox = machine.AddComponent<XEGearBox>();
            // Gear and final drive together on 0.7 m tyres: from 3.9 km/h in first to 43.7 km/h in eighth at 1900 rpm;
            // a reverse gear turns the wheels the other way
            SetField(gearbox, "fGearRatios", new[] { 128.6f, 92.9f, 64.3f, 46.9f, 29.9f, 21.6f, 16f, 11.5f });
            // Reverse has six ratios to the forward eight. Traced as above, first reverse gives
            // 1900 / 161.8 ≈ 11.7 wheel rpm, or about 3.1 km/h, and sixth gives 1900 / 14.5 ≈ 131
            // rpm, or about 34.6 km/h.
            SetField(gearbox, "rGearRatios", new[] { -161.8f, -86.5f, -59f, -38f, -20.2f, -14.5f });
            machine.AddComponent<XEThrottle>();
            machine.AddComponent<XEBrakes>();
            var drivetrain = machine.AddComponent<GraderDriveTrain>();
            // Cat C7.1: idles at 800 rpm, rated at 1900 rpm
            DriveTrain(drivetrain, 800, 1900, 0.0071, 44f, chassis);
            // The front wheels 6.3 m ahead of the tandem's middle, 2 m across; the articulation 1 m ahead of the tandem
            foreach (var (field, wheel, x, z) in new[] { ("_frontLeftHingeGO", "FrontLeft", -1f, 5.5f), ("_frontRightHingeGO", "FrontRight", 1f, 5.5f),
                ("_backLeftHinge1GO", "BackLeft1", -1f, 0f), ("_backRightHinge1GO", "BackRight1", 1f, 0f), ("_backLeftHinge2GO", "BackLeft2", -1f, -1.6f), ("_backRightHinge2GO", "BackRight2", 1f, -1.6f) })
                SetField(drivetrain, field, Axle(fake, wheel + "Axle", Wheel(fake, wheel + "Wheel", 0.7f, x, z), chassis));

            var blade = machine.AddComponent<GraderController>();
            var frontFrame = Body(fake, "FrontFrame");
            frontFrame.transform.localPosition = new Vector3(0f, 1f, 0.2f);
            // The articulation is limited to ±0.35 rad (about 20 degrees) and each front wheel's
            // steer to ±0.8 rad (about 46 degrees). Both steer hinges get their wheel from the
            // scaffolding by name, so the wheels must already exist.
            SetField(blade, "ArticulationHinge", Steer(Limited(fake, "Articulation", -0.35f, 0.35f), frontFrame, chassis, 90f));
            SetField(blade, "LeftWheelSteerHinge", Steer(Limited(fake, "FrontLeftSteer", -0.8f, 0.8f), fake.transform.Find("FrontLeftWheel"), chassis, 90f));
            SetField(blade, "RightWheelSteerHinge", Steer(Limited(fake, "FrontRightSteer", -0.8f, 0.8f), fake.transform.Find("FrontRightWheel"), chassis, 90f));
            SetField(blade, "LeftWheelLeanHinge", Limited(fake, "FrontLeftLean", -0.3f, 0.3f));
            SetField(blade, "RightWheelLeanHinge", Limited(fake, "FrontRightLean", -0.3f, 0.3f));
            // The drawbar: its back lowered by the two lift cylinders about its hinge at the front
            var leftLift = Cylinder(fake, "LeftLiftCylinder", 0f, 0.6f);
            var rightLift = Cylinder(fake, "RightLiftCylinder", 0f, 0.6f);
            // The drawbar is the body that ArmHinge made as the lift hinge's reference object.
            var liftHinge = ArmHinge(fake, chassis, leftLift, "LiftHinge", -0.3f);
            var drawbar = liftHinge.AttachmentPair.ReferenceObject;
            // The right cylinder is attached here by hand to that same drawbar and to the chassis,
            // so both lift cylinders push one body.
            rightLift.AttachmentPair.ReferenceObject = drawbar;
            rightLift.AttachmentPair.ConnectedObject = chassis.gameObject;
            SetField(blade, "LeftLiftCylinderPrismatic", leftLift);
            SetField(blade, "RightLiftCylinderPrismatic", rightLift);
            var drawbarShift = Cylinder(fake, "DrawbarShiftCylinder", 0f, 0.6f);
            SetField(blade, "DrawbarShiftPrismatic", drawbarShift);
            SetField(blade, "DrawbarShiftHinge", ArmHinge(fake, chassis, drawbarShift, "DrawbarShiftHinge", 0.4f));
            // The circle turns under the drawbar about its upright axis, the moldboard's ends with it
            var circle = Body(fake, "Circle");
            circle.transform.localPosition = new Vector3(0f, 0.3f, 2.5f);
            var circleHinge = Limited(fake, "CircleRotation", -0.9f, 0.9f);
            // Rotating -90 degrees about x turns the constraint's forward axis upright, which
            // gives the circle its turn about the vertical.
            circleHinge.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
            circleHinge.AttachmentPair.ReferenceObject = circle.gameObject;
            circleHinge.AttachmentPair.ConnectedObject = drawbar;
            SetField(blade, "CircleRotationHinge", circleHinge);
            var tip = Cylinder(fake, "MoldboardTipCylinder", 0f, 0.5f);
            SetField(blade, "MoldboardTipPrismatic", tip);
            var tipHinge = ArmHinge(fake, chassis, tip, "MoldboardTipHinge", -0.7f);
            SetField(blade, "_moldboardTipHinge", tipHinge);
            SetField(blade, "MoldboardSideShiftPrismatic", Ranged(fake, ConstraintType.Prismatic, "MoldboardSideShift", -0.6f, 0.6f));
            // The moldboard's corners on the drawbar, 2.5 m behind its hinge: on the ground (the frame's level) once the
            // lift cylinders have lowered it about 0.12 rad
            SetField(blade, "bucketTransform", tipHinge.AttachmentPair.ReferenceObject.transform);
            // The moldboard's transform is the tip hinge's reference object, so it follows both
            // the tip and the circle.
            SetField(blade, "bodyTransform", chassis.transform);
            // The corners stand 0.3 m up and 2.5 m along the drawbar, 3.6 m apart. Lowering the
            // drawbar 0.12 rad moves them by 2.5 × sin 0.12 ≈ 0.30 m, bringing them to the ground
            // reference at the chassis origin.
            SetField(blade, "leftCornerTransform", Part(drawbar.transform, "LeftCorner", new Vector3(-1.8f, 0.3f, 2.5f)).transform);
            SetField(blade, "rightCornerTransform", Part(drawbar.transform, "RightCorner", new Vector3(1.8f, 0.3f, 2.5f)).transform);
            SetField(blade, "groundLevelReference", Part(chassis.transform, "GroundLevel", Vector3.zero).transform);
            // The moldboard's ends on the circle; the cab's ladder on its left, and the front wheels ahead
            SetField(blade, "leftBucketPivot", Part(circle, "LeftBucketPivot", new Vector3(-1.8f, 0f, 0f)).transform);
            SetField(blade, "rightBucketPivot", Part(circle, "RightBucketPivot", new Vector3(1.8f, 0f, 0f)).transform);
            SetField(blade, "leftCabinPivot", Part(chassis, "Ladder", new Vector3(-1.3f, 1f, 0.5f)).transform);
            SetField(blade, "rightCabinPivot", Part(chassis, "RightCab", new Vector3(1.3f, 1f, -3f)).transform);
            SetField(blade, "leftFrontWheel", Part(chassis, "LeftFrontWheel", new Vector3(-1f, 0.7f, 5.5f)).transform);
            SetField(blade, "rightFrontWheel", Part(chassis, "RightFrontWheel", new Vector3(1f, 0.7f, 5.5f)).transform);
            // The grader as one machine (IMotograder, which the bus's MotograderWriter publishes)
            var motograder = machine.AddComponent<Motograder>();
            SetField(motograder, "grader", blade);
            // These names must match the names given when the joints were made above; a missing
            // one makes GetComponent throw on the null that Find returns. Steering is read from
            // the left front steer hinge alone.
            foreach (var (field, joint) in new[] { ("articulation", "Articulation"), ("drawbarShift", "DrawbarShiftHinge"), ("circle", "CircleRotation"),
                ("moldboardTip", "MoldboardTipCylinder"), ("moldboardSideShift", "MoldboardSideShift"), ("steer", "FrontLeftSteer") })
                SetField(motograder, field, fake.transform.Find(joint).GetComponent<Constraint>());
            // The structure field needs a part named Chassis among the scaffolding's children.
            foreach (var (field, part) in new[] { ("frontRightWheel", "FrontRightWheel"), ("frontLeftWheel", "FrontLeftWheel"), ("frontChassis", "FrontFrame"),
                ("bodyWheelsLeft", "BackLeft1Wheel"), ("bodyWheelsRight", "BackRight1Wheel"), ("structure", "Chassis") })
                SetField(motograder, field, fake.transform.Find(part));
            return go;
        }

        internal static void GraderDetectors(GameObject infractions)
        {
            Infractions.Detector<BucketCollisionWithLadderInfraction>(infractions, InfractionId.BucketCollisionWithLadder, Category.Security);
            Infractions.Detector<BucketCollisionWithWheelInfraction>(infractions, InfractionId.BucketCollisionWithWheel, Category.Security);
            // The filter names the two collision infractions and UnsafeGearShift, whose detector
            // GenericParts.Register adds to the same infractions prefab.
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Grader,
                Infractions.Filter(InfractionId.BucketCollisionWithLadder, InfractionId.BucketCollisionWithWheel, InfractionId.UnsafeGearShift));
        }

        /// <summary>
        /// Yields no lines for a vehicle without a GraderController, so the log can call it for any
        /// vehicle.
        /// </summary>
        static IEnumerable<string> GraderState(IVehicle vehicle)
        {
            var grader = vehicle.GetInteriorComponent<GraderController>();
            if (grader == null)
                yield break;
            yield return "blade lift" + StateLog.Angle(vehicle, "LeftLiftCylinder", Constraint.ControllerType.Primary, " L {0:F2} m", 1f)
                + StateLog.Angle(vehicle, "RightLiftCylinder", Constraint.ControllerType.Primary, " R {0:F2} m", 1f)
                + (grader.IsBladeInFullContact() ? " (on the ground)" : "");
            yield return string.Format(CultureInfo.InvariantCulture, "tip {0:F0} deg", grader.MoldboardTipValue + 0f)
                + StateLog.Angle(vehicle, "MoldboardSideShift", Constraint.ControllerType.Primary, ", side shift {0:F2} m", 1f);
            yield return string.Format(CultureInfo.InvariantCulture, "circle {0:F0} deg, drawbar {1:F0} deg, articulation {2:F0} deg, lean {3:F0} deg",
                grader.CircleRotationValue + 0f, grader.DrawbarShiftValue + 0f, grader.ArticulationValue + 0f, grader.LeanValue + 0f);
            // What the bus's MotograderWriter publishes: the joints along their ranges
            var motograder = vehicle.GetInteriorComponent<IMotograder>();
            // The normalized positions come from the Motograder wired up in GraderPhysics, not
            // from the blade controller read above.
            yield return string.Format(CultureInfo.InvariantCulture, "motograder articulation {0:F2}, circle {1:F2}, tip {2:F2}",
                motograder.ArticulationNormalizedPosition, motograder.CircleNormalizedPosition, motograder.MolboardTipNormalizedPosition);
        }
    }
}
