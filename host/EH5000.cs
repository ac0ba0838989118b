/*
 * Builds two rigid-frame haulers from one recipe. The iterator yields a collection for each,
 * differing only in name, id and brake input module. The shared overload passes HaulerPhysics and
 * a root callback, which adds the vehicle components, the ordered input modules and HaulerLog, to
 * VppPieces, then attaches lights and registers an infractions filter. HaulerEngine sets the
 * generator's curve on Awake, and HaulerLog prints each input's state.
 */
using System.Globalization;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace Host
{
    public static partial class Vehicles
    {
        /// <summary>
        /// Used both as the pieces' folder name and after InfractionsFolder when the filter is
        /// registered.
        /// </summary>
        public const string HaulerEH5000 = "Hitachi_EH5000";
        public const string HaulerHD785 = "Ixberia_HD_785_7";

        // The rigid-frame haulers on VPP's diesel-electric controller: the Hitachi EH5000 with its brake and retarder
        // pedals, and the Ixberia HD785 with its one pedal (retarder, then the service brakes)
        static System.Collections.Generic.IEnumerable<MotorVehiclePieceCollection> HaulerPieces(System.Func<string, GameObject> prefab)
        {
            // Lazy: each enumeration builds both collections again.
            yield return HaulerPieces(prefab, HaulerEH5000, UserVehicleId.Hitachi_EH5000,
                new RigidFrameHaulerBrakesInput { serviceBrakeID = RewiredActions.Vehicle_Brake });
            yield return HaulerPieces(prefab, HaulerHD785, UserVehicleId.Ixberia_HD_785_7,
                new IxberiaBrakesInput { retarderAndServiceBrakeID = RewiredActions.Vehicle_Brake });
        }

        // Its box's lever worked in gear with the box up while the safety speed limiter holds (DrivingWithBucketRaisedInfraction)
        internal const TellaDor.Services.Infraction.InfractionId DrivingWithBucketRaised = (TellaDor.Services.Infraction.InfractionId)35;

        static MotorVehiclePieceCollection HaulerPieces(System.Func<string, GameObject> prefab, string vehicle, int id, BaseInputModule brakes)
        {
            var hauler = VppPieces(prefab, vehicle, id, HaulerPhysics, root =>
            {
                root.AddComponent<RigidFrameHaulerVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<DumperVPPComponent>();
                root.AddComponent<GrillsDryer>();
                // The brakes module is the one entry that varies by hauler, and all the others are
                // shared.
                SetField(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
                {
                    new VehicleKeyInput { key1Button = RewiredActions.Vehicle_Key1, key2Button = RewiredActions.Vehicle_Key2 },
                    new AxisInput { inputActionId = RewiredActions.Vehicle_Throttle, axisId = InputData.Throttle },
                    new SteeringWheelInput { inputActionId = RewiredActions.Vehicle_Wheel },
                    new SimpleGearInput(),
                    brakes,
                    new AutoSpeedModeInput(),
                    new SafetySpeedLimiterInput(),
                    new GrillsDryerInput(),
                    new RigidFrameHaulerInput(),
                });
                root.AddComponent<HaulerLog>();
            });
            hauler.lightsPrefab = Lights(prefab, vehicle);
            // Only SettedSpeedLimit and DrivingWithBucketRaised go into this hauler's filter.
            Resources.Register(UserVehicleHelper.InfractionsFolder + vehicle, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.SettedSpeedLimit, DrivingWithBucketRaised));
            return hauler;
        }

        // A hauler of 220 t: the diesel-electric drive (forward and reverse on its lever), four wheels of 1.8 m and its
        // dump body on a hinge
        static void HaulerPhysics(GameObject go)
        {
            // 220000 kg is the 220 t of the comment above.
            go.AddComponent<Rigidbody>().mass = 220000f;
            go.AddComponent<VPDieselElectricController>();
            go.AddComponent<HaulerEngine>();
            go.AddComponent<VPPIntegration>();
            // Centred 3.5 m up with a height of 7 m, so the box spans y = 0 to 7.
            Box(go, new Vector3(0f, 3.5f, 0f), new Vector3(7.5f, 7f, 14f));
            var gearbox = go.AddComponent<GearboxController>();
            // A manual box with one forward and one reverse gear matches the lever's forward and
            // reverse.
            SetField(gearbox, "type", GearboxType.Manual);
            SetField(gearbox, "forwardGearCount", 1);
            SetField(gearbox, "reverseGearCount", 1);
            Wheels(go, 2.8f, 3f, -3f, 1.8f);
            // The dump body hinge is 3.2 m up and 6 m behind the origin.
            go.AddComponent<DumperControl>().dumpBodyJoint = VehicleJoint(go, "DumpBody", new Vector3(0f, 3.2f, -6f));
        }

        // Its diesel generator's settings, as the controller's inspector holds them (the stand-in keeps them on its engine):
        // 2 MW, peak torque at 1500 rpm
        public class HaulerEngine : MonoBehaviour
        {
            /// <summary>
            /// Needs the VPDieselElectricController, which HaulerPhysics adds before this
            /// component.
            /// </summary>
            void Awake()
            {
                var engine = ((VehiclePhysics.Engine)GetComponent<VPDieselElectricController>().GetInternalObject(typeof(VehiclePhysics.Engine))).settings;
                engine.idleRpm = 700f;
                engine.idleRpmTorque = 6000f;
                engine.peakRpm = 1500f;
                // Peak power is 13000 × 1500 × 2π / 60 ≈ 2.04 MW, the 2 MW given above.
                engine.peakRpmTorque = 13000f;
                engine.maxRpm = 2000f;
            }
        }

        public class HaulerLog : Kinds.Log
        {
            /// <summary>
            /// Every interior component read here must exist on the vehicle, since none is checked
            /// for null.
            /// </summary>
            protected override void Describe(IVehicle vehicle)
            {
                var brakes = vehicle.GetInteriorComponent<IRigidFrameHaulerBrakes>();
                var autoSpeed = vehicle.GetInteriorComponent<IAutoSpeedMode>();
                var limiter = vehicle.GetInteriorComponent<ISafetySpeedLimiter>();
                var ignition = vehicle.GetInteriorComponent<IIgnitionController>();
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Hauler at {0:F0} s: key {1}{2}, engine {3}, speed {4:F1} km/h, gear {5}, parking brake {6}, load brake {7}{8}, service {9:F2}, retarder {10:F2}, auto speed {11} {12:F0} km/h, speed limiter {13}, box {14:F2}, grills drying {15}",
                    Time.time, ignition.KeyStatus, ignition.IsBlocked ? " (blocked)" : "", vehicle.GetInteriorComponent<IEngine>().IsWorking() ? "on" : "off",
                    vehicle.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), vehicle.GetInteriorComponent<IGearbox>().Gear(),
                    brakes.ParkingBrake ? "on" : "off", brakes.LoadDumpBrake ? "on" : "off", brakes.BlockedBrakes ? " (blocked)" : "", brakes.ServiceBrake, brakes.RetarderPedal,
                    autoSpeed.ActiveAutoSpeedMode, autoSpeed.TargetSpeed, limiter.IsSpeedControlEnabled ? "on" : "off", vehicle.GetInteriorComponent<IDumper>().DumpPosition,
                    vehicle.GetInteriorComponent<IGrillDryControl>().GrillsAreDrying() ? "yes" : "no"));
            }
        }
    }
}
