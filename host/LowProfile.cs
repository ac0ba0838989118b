using System.Collections.Generic;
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
        public const string LowProfile = "CAT_R2900XE";

        static MotorVehiclePieceCollection LowProfilePieces(System.Func<string, GameObject> prefab)
        {
            // Its free practice scores the wheel loaders' infraction (driving with the bucket raised)
            Resources.Register(UserVehicleHelper.InfractionsFolder + LowProfile, Infractions.Filter(InfractionId.DrivingWithShovelRaisedAGX));
            return Pieces(prefab, LowProfile, UserVehicleId.CAT_R2900XE, LowProfilePhysics,
                Rig(new XEThrottleComponentInput { ThrottleAxis = RewiredActions.Vehicle_Throttle }, XEBrakesInput(),
                    new XEGearComponentInput(), new DumperGearComponentInput { handbrakeId = RewiredActions.Vehicle_HandbrakeParking }, new SteerComponentInput { WheelAxis = RewiredActions.Vehicle_Wheel },
                    new WheelLoaderComponentInput(), new DumperLoadInput()));
        }

        static GameObject LowProfilePhysics(GameObject go)
        {
            // Built on the wheel loader's physics. After the rename, lookups by "WheelLoader" no
            // longer find the machine.
            WheelLoaderPhysics(go);
            var machine = go.transform.Find("WheelLoader").gameObject;
            machine.name = "LowProfile";
            var chassis = go.GetComponent<AlgoryxInternalInterfaces>().AlgoryxPhysicsRigidbody.GetComponent<AGXUnity.RigidBody>();
            // In kg.
            chassis.MassProperties.Mass.UserValue = 57000f;
            // Four forward and three reverse speeds, gear and final drive together: about 24 km/h at the top at 1800 rpm
            // on its 0.95 m tyres
            var xe = machine.GetComponent<XEGearBox>();
            // 24 km/h is 400 m/min. One turn of a 0.95 m tyre covers 5.97 m, so the wheel turns at
            // 67 rpm, and 1800/67 is about 27, the top ratio.
            SetField(xe, "fGearRatios", new[] { 80f, 46f, 34f, 27f });
            SetField(xe, "rGearRatios", new[] { 80f, 46f, 34f });
            SetField(machine.GetComponent<WheelLoaderDriveTrain>(), "maxSpeed", 24f);
            // Articulated 42.5 degrees each way; a shorter boom and bucket cylinder under the low roof
            machine.GetComponent<SteerSingleHingeAGX>().SteerHinge.GetController<AGXUnity.RangeController>().Range = new AGXUnity.RangeReal(-0.74f, 0.74f);
            foreach (var joint in go.GetComponentsInChildren<AGXUnity.Constraint>(true))
                if (joint.name == "BoomCylinder")
                    joint.GetController<AGXUnity.RangeController>().Range = new AGXUnity.RangeReal(0f, 1.2f);

            // Its bucket's cargo (17 t) beside its load, and its body's contact with the ground (host/ToolCargo.cs)
            SetField(machine.AddComponent<VehicleCargoContainer>(), "maxCargo", 17000f);
            go.transform.Find("FakeVehicle/Bucket").gameObject.AddComponent<AGXCollisionWithHeightField>();

            // The counts match the XE ratio arrays above: four forward and three reverse.
            var gearbox = machine.AddComponent<LPR2900GearBox>();
            gearbox.isAutomatic = true;
            gearbox.ForwardGearCount = 4;
            gearbox.ReverseGearCount = 3;
            SetField(gearbox, "automaticGears", new List<GearboxAutomaticGear> { GearboxAutomaticGear.P, GearboxAutomaticGear.R, GearboxAutomaticGear.N, GearboxAutomaticGear.D });
            return go;
        }

        /// <summary>
        /// Gives an empty string unless the gearbox found is a LowProfileGearBox.
        /// </summary>
        static string LowProfileLever(IVehicle vehicle) =>
            vehicle.GetInteriorComponent<IGearboxExtended>() is LowProfileGearBox gearbox ? ", lever " + gearbox.GetAutomaticMode() : "";
    }
}
