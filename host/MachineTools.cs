/*
 * Loads four machines' prefabs from Resources and attaches components to the loaded objects,
 * setting their fields by name. The skid steer and wheel loader get stability components tied to
 * the fake vehicle's chassis body. The dozer's blade is moved onto the chassis and tied to the
 * terrain shovel, a mass detector and a drag trigger. The mining truck gets its throttle lock and
 * that lock's input. The nested logs check their state every frame and write only when it changes.
 */
using System.Globalization;
using System.Linq;
using AGXUnity;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Input;
using VehiclePhysics;

namespace Host
{
    public static class MachineTools
    {
        public static void Register()
        {
            // Each machine's object is found under its Physics prefab by the same name, so that
            // Chassis can reach the sibling FakeVehicle through its parent. The mining truck uses
            // its Root prefab instead.
            SkidSteer(Physics(Vehicles.SkidSteer).transform.Find("SkidSteer").gameObject);
            WheelLoader(Physics(Vehicles.WheelLoader).transform.Find("WheelLoader").gameObject);
            Dozer(Physics(Vehicles.Dozer).transform.Find("Dozer").gameObject);
            MiningTruck(Resources.Load<GameObject>("Vehicles/" + Vehicles.MiningTruck + "/Root"));
        }

        static GameObject Physics(string machine) => Resources.Load<GameObject>("Vehicles/" + machine + "/Physics");

        /// <summary>
        /// Expects the machine to sit beside a FakeVehicle whose Chassis child holds an AGX
        /// RigidBody. The log components call this again every frame from their own object.
        /// </summary>
        static RigidBody Chassis(GameObject machine) => machine.transform.parent.Find("FakeVehicle/Chassis").GetComponent<RigidBody>();

        // The CAT 246: its centre of mass rises from 0.5 m to 1.2 m as the boom rises (0 to 69 deg); its bucket holds
        // the soil particles (adhesion 1 MN within 1 cm) while the boom is under 20 deg.
        static void SkidSteer(GameObject machine)
        {
            var stability = machine.AddComponent<SkidSteerLoaderStabilityComponent>();
            Vehicles.SetField(stability, "_body", Chassis(machine));
            // The curve is linear between its two keys, so a boom at 34.5 deg gives a centre of
            // mass at 0.85 m.
            Vehicles.SetField(stability, "centerOfMassYCurve", AnimationCurve.Linear(0f, 0.5f, 69f, 1.2f));
            var retainer = machine.AddComponent<BucketParticleRetainerComponent>();
            // A new contact material instance, which StabilityLog later reads back through
            // reflection to report whether the bucket holds its particles.
            Vehicles.SetField(retainer, "contactMatWithGranular", ScriptableObject.CreateInstance<ContactMaterial>());
            Vehicles.SetField(retainer, "_bucketTiltThreshold", 20f);
            machine.AddComponent<StabilityLog>();
        }

        // The CAT 982 XE: with the boom raised past its threshold its centre of mass rises with the roll (1.0 m level,
        // 1.6 m at 20 deg)
        static void WheelLoader(GameObject machine)
        {
            var stability = machine.AddComponent<WheelloaderStabilityComponent>();
            Vehicles.SetField(stability, "_body", Chassis(machine));
            // With this curve, a 10 deg roll gives 1.3 m.
            Vehicles.SetField(stability, "centerOfMassYCurve", AnimationCurve.Linear(0f, 1f, 20f, 1.6f));
            Vehicles.SetField(stability, "thresholdBoomValue", 10f);
            machine.AddComponent<StabilityLog>();
        }

        // The CAT D6 XE's blade: 3.3 m wide at the chassis' front, the shovel that the deformable terrain's service adds to
        // its terrains (ShovelDescriptor) and whose soil BladeMassDetector weighs, its edge's trigger on the ground
        static void Dozer(GameObject machine)
        {
            var fake = machine.transform.parent.Find("FakeVehicle");
            var blade = fake.Find("BladeShovel");
            // Reparenting with worldPositionStays false makes the position and scale below local
            // to the chassis: 3.5 m forward along z and 3.3 times wider along x.
            blade.SetParent(fake.Find("Chassis"), false);
            blade.localPosition = new Vector3(0f, 0f, 3.5f);
            blade.localScale = new Vector3(3.3f, 1f, 1f);
            var shovel = blade.GetComponent<AGXUnity.Model.DeformableTerrainShovel>();
            // An empty child that the shovel parameters take as the sand amount object. The mounds
            // list is an empty array, not null.
            var sand = new GameObject("SandAmount");
            sand.transform.SetParent(blade, false);
            blade.gameObject.AddComponent<ShovelDescriptor>().shovels = new[]
            {
                new ShovelParameters { deformableTerrainShovel = shovel, SandAmountGO = sand, sandMounds = new GameObject[0] }
            };
            Vehicles.SetField(machine.AddComponent<BladeMassDetector>(), "shovel", shovel);
            // Its edge, which drags on the ground (BladeDraggingTrigger)
            var edge = blade.gameObject.AddComponent<BoxCollider>();
            edge.isTrigger = true;
            // Sized in the blade's local space, so the 3.3 x scale stretches the 1 m width across
            // the whole blade, with a height of 0.2 and a depth of 0.3.
            edge.size = new Vector3(1f, 0.2f, 0.3f);
            blade.gameObject.AddComponent<BladeDraggingTrigger>();
            machine.AddComponent<BladeWork>();
        }

        // The 798's throttle lock: the cab's button (Machinery_LockedThrottle) on the diesel-electric controller's lock
        static void MiningTruck(GameObject root)
        {
            // The lock goes on the Root prefab, and the input module that feeds it is added beside
            // it with the cab's lock button as its action.
            root.AddComponent<ElectricDumperVPPLockThrottleComponent>();
            Vehicles.AddInputModules(root, new DumperVPPLockThrottleInput { lockedThrottleId = RewiredActions.Machinery_LockedThrottle });
            root.AddComponent<ThrottleLockLog>();
        }

        // A part's state, logged as it changes and at most once a second
        public abstract class ChangeLog : MonoBehaviour
        {
            string logged;
            /// <summary>
            /// Starting at -1 lets the first call pass the one-second check even at time 0, since 0
            /// - (-1) equals 1.
            /// </summary>
            float last = -1f;

            protected void Log(string part, string state)
            {
                // A change within a second of the last line is dropped, not queued. It appears
                // later only if it still differs from the logged state, so a state that flips and
                // flips back within the second is never written.
                if (state == logged || Time.time - last < 1f)
                    return;
                logged = state;
                last = Time.time;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "{0} of {1} at {2:F1} s: {3}", part, name, Time.time, state));
            }
        }

        public class StabilityLog : ChangeLog
        {

            void Update()
            {
                // Both loader kinds are expected to carry an IWheelLoaderAGX, and the chassis is
                // looked up again every frame. A missing inclinometer reads as 0 deg of roll.
                var loader = GetComponent<IWheelLoaderAGX>();
                var chassis = Chassis(gameObject);
                var inclinometer = GetComponent<InclinometerAGX>();
                var retainer = GetComponent<BucketParticleRetainerComponent>();
                // Adding 0f after rounding turns a rounded -0 into +0, so a small negative angle
                // is formatted from +0.
                string state = string.Format(CultureInfo.InvariantCulture, "boom {0:F0} deg, roll {1:F0} deg, centre of mass {2:F2} m",
                    Mathf.Round(loader.BoomValue) + 0f, Mathf.Round(inclinometer != null ? inclinometer.Rolling : 0f) + 0f, chassis.MassProperties.CenterOfMassOffset.UserValue.y);
                if (retainer != null)
                {
                    // The material is private to the retainer, so it is read through reflection
                    // under the same field name that SkidSteer set. A positive adhesive force is
                    // reported as the bucket holding its particles.
                    var material = (ContactMaterial)typeof(BucketParticleRetainerComponent).GetField("contactMatWithGranular",
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(retainer);
                    state += material.AdhesiveForce > 0f ? ", bucket holds its particles" : ", bucket lets its particles go";
                }
                Log("Stability", state);
            }
        }

        public class BladeWork : ChangeLog
        {
            Constraint lift;
            Transform shovel;
            BladeMassDetector blade;

            void Start()
            {
                // Searches every child of the machine's parent, inactive ones included, for the
                // constraint named BladeLiftCylinder. First throws if there is none.
                lift = transform.parent.GetComponentsInChildren<Constraint>(true).First(c => c.name == "BladeLiftCylinder");
                shovel = transform.parent.GetComponentInChildren<AGXUnity.Model.DeformableTerrainShovel>().transform;
                blade = GetComponent<BladeMassDetector>();
                // Drag changes are logged straight from the trigger's event, outside ChangeLog's
                // one-second limit.
                shovel.GetComponent<BladeDraggingTrigger>().onDragging += dragging => Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Blade of {0} at {1:F1} s: {2}", name, Time.time, dragging ? "dragging on the ground" : "off the ground"));
            }

            void Update()
            {
                // Each frame the shovel's local height follows the lift constraint's current angle
                // less 0.1. Its local x is set to 0 and its z is kept, so an angle of 0.5 puts it
                // at 0.4.
                shovel.localPosition = new Vector3(0f, lift.GetCurrentAngle() - 0.1f, shovel.localPosition.z);
                string state = string.Format(CultureInfo.InvariantCulture, "blade edge {0:F2} m, soil on the blade {1:F0} kg (average {2:F0} kg)",
                    shovel.position.y, blade.GetTotalMass(), blade.GetAVGBladeLoad());
                Log("Blade", state);
            }
        }

        public class ThrottleLockLog : MonoBehaviour
        {
            string logged;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                // Nothing is read until the user vehicle exists and reports ready, because its
                // dynamics are needed below.
                if (userVehicle == null || !userVehicle.IsReady)
                    return;
                var vehicle = userVehicle.Dynamics;
                var throttleLock = vehicle.GetInteriorComponent<IDumperVPPLockThrottle>();
                bool button = Rewired.ReInput.players.GetPlayer(0).GetButton(RewiredActions.Machinery_LockedThrottle);
                string state = (throttleLock.IsThrottleLocked ? "locked" : "off") + (button ? ", button held" : "");
                // Only the lock and button text is compared, so changes in speed or pedal alone
                // never write a line. There is also no time limit here.
                if (state == logged)
                    return;
                logged = state;
                // The throttle channel is divided by 10000 for printing, so a raw 5000 shows as
                // 0.50.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Throttle lock of {0} at {1:F1} s: {2}, speed {3:F1} km/h, throttle pedal {4:F2}",
                    name, Time.time, state, vehicle.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(),
                    userVehicle.VehicleBase.data.Get(Channel.Input, InputData.Throttle) / 10000f));
            }
        }
    }
}
