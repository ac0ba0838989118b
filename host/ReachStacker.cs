using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.Cargo;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;

namespace Host
{
    public static partial class Vehicles
    {
        // The ids hold no reach stacker: it takes the flatbed truck's, the truck that carries the containers that it stacks
        public const string ReachStacker = "Flatbed_Truck";

        static MotorVehiclePieceCollection ReachStackerPieces(System.Func<string, GameObject> prefab)
        {
            var stacker = VppPieces(prefab, ReachStacker, UserVehicleId.Flatbed_Truck, ReachStackerPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                TruckInput(root);
                root.AddComponent<ReachStackerInput>().spreaderInput = new SpreaderInput();
                root.AddComponent<ReachStackerLog>();
            });
            stacker.lightsPrefab = Lights(prefab, ReachStacker);
            Resources.Register(UserVehicleHelper.InfractionsFolder + ReachStacker, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return stacker;
        }

        // The truck's drive with the spreader's arm on configurable joints: the arm lifts on its pivot behind the cab, its
        // telescope slides out, the first rotor tilts the head, the second turns it, the two beams slide out to the
        // container's length and the four twist locks under them turn in its corner castings.
        static void ReachStackerPhysics(GameObject go)
        {
            // The truck's body and drive come first; the spreader's joints hang from it.
            TruckPhysics(go);
            var spreader = go.AddComponent<SpreaderController>();
            // Each joint's object is the next one's parent, so each position is relative to the
            // part before it. RotorA stands 9 m along the telescope.
            spreader.arm = Joint(go, "Arm", new Vector3(0f, 4.3f, -1.5f), Vector3.left, angular: true);
            spreader.armExt = Joint(spreader.arm.gameObject, "ArmExtension", Vector3.zero, Vector3.right, angular: false);
            spreader.rotorA = Joint(spreader.armExt.gameObject, "RotorA", new Vector3(0f, 0f, 9f), Vector3.right, angular: true);
            spreader.rotorB = Joint(spreader.rotorA.gameObject, "RotorB", new Vector3(0f, -1f, 0f), Vector3.up, angular: true);
                        spreader.spreaderRight = Joint(spreader.rotorB.gameObject, "SpreaderRight", new Vector3(SpreaderBeam, -0.5f, 0f), Vector3.right, angular: false);
            spreader.spreaderLeft = Joint(spreader.rotorB.gameObject, "SpreaderLeft", new Vector3(-SpreaderBeam, -0.5f, 0f), Vector3.right, angular: false);
            spreader.twistLockList = new List<ConfigurableJoint>();
            // Order: right beam at z -1.13 and +1.13, then left beam the same. The log reads lock
            // 0 as the locks' angle.
            foreach (var beam in new[] { spreader.spreaderRight, spreader.spreaderLeft })
                foreach (float z in new[] { -CastingsWidth, CastingsWidth })
                    spreader.twistLockList.Add(Joint(beam.gameObject, "TwistLock", new Vector3(0f, -0.2f, z), Vector3.up, angular: true));
            spreader.rotorB.gameObject.AddComponent<TwistLocks>();
            go.AddComponent<VehicleDynamics.Spreader>();
            go.AddComponent<SpreaderLevers>();
        }

        // The beams' ends at rest (m from the head's middle) and the castings' half width
        const float SpreaderBeam = 2.43f, CastingsWidth = 1.13f;

        static ConfigurableJoint Joint(GameObject parent, string name, Vector3 position, Vector3 axis, bool angular)
        {
            var joint = Part(parent.transform, name, position).AddComponent<ConfigurableJoint>();
            joint.axis = axis;
            // The secondary axis must not be parallel to the axis, so an up axis takes forward and
            // every other axis takes up.
            joint.secondaryAxis = axis == Vector3.up ? Vector3.forward : Vector3.up;
            if (angular) joint.angularXDrive = new JointDrive { positionSpring = 1e6f, maximumForce = float.MaxValue };
            else joint.xDrive = joint.zDrive = new JointDrive { positionSpring = 1e6f, maximumForce = float.MaxValue };
            return joint;
        }

        // The cockpit's levers on the spreader's controller, the inspector's values: the arm on the spreader input's lift
        // (10 deg/s) and the head's tilt on its tilt, the telescope on the forward shift (0.5 m/s), the head's turn on the
        // side shift (30 deg/s), the beams on the fork's open/close (0.25 m/s); the twist locks turn (90 deg/s) to locked
        // while the accessory's switch is on, back while it is off
        public class SpreaderLevers : MonoBehaviour
        {
            void Update()
            {
                var player = Rewired.ReInput.players.GetPlayer(0);
                var spreader = GetComponent<SpreaderController>();
                float dt = Time.deltaTime;
                // Rates times dt, with clamps on each value. A full lift axis takes the arm from 0
                // to 45 deg in 4.5 s. The head turns up to 1080 deg, three full turns.
                spreader.armRotation = Mathf.Clamp(spreader.armRotation + player.GetAxis(RewiredActions.LogSim_Lift) * 10f * dt, 0f, 45f);
                spreader.spreaderRotorA = Mathf.Clamp(spreader.spreaderRotorA + player.GetAxis(RewiredActions.LogSim_Tilt) * 10f * dt, 0f, 90f);
                spreader.armExtension = Mathf.Clamp(spreader.armExtension + player.GetAxis(RewiredActions.LogSim_ForwardShift) * 0.5f * dt, -1f, 1f);
                spreader.spreaderRotorB = Mathf.Clamp(spreader.spreaderRotorB + player.GetAxis(RewiredActions.LogSim_SideShift) * 30f * dt, 0f, 1080f);
                spreader.spreaderExtension = Mathf.Clamp(spreader.spreaderExtension + player.GetAxis(RewiredActions.LogSim_ForkOpenClose) * 0.25f * dt, -0.5f, 0.5f);
                // From 0, the lock value reaches the 80 deg that TwistLocks needs after about 0.9
                // s of the held button, and 90 after 1 s.
                spreader.twistLock = Mathf.MoveTowards(spreader.twistLock, player.GetButton(RewiredActions.LogSim_AccesorieControl) ? 90f : 0f, 90f * dt);
            }
        }

        // The spreader's head: once its twist locks have turned (80 deg) each in a corner casting on top of a container
        // (within 0.15 m), the container hangs on the head; the locks turned back let it go.
        public class TwistLocks : MonoBehaviour
        {
            public ContainerDescriptor Held { get; private set; }

            void FixedUpdate()
            {
                var locks = GetComponentInParent<SpreaderController>().twistLockList;
                // All() of an empty list is true. Here the list always has four locks.
                bool turned = locks.All(l => Quaternion.Angle(l.transform.localRotation, Quaternion.identity) >= 80f);
                // A container is taken only while none is held, and let go only once the locks are
                // back under 80 deg. A held load stays while they remain turned.
                if (Held == null && turned)
                {
                    // The first container in the scene whose four castings each have a lock within
                    // 0.15 m.
                    Held = Object.FindObjectsOfType<ContainerDescriptor>().FirstOrDefault(c => Castings(c).All(casting => locks.Any(l => Vector3.Distance(l.transform.position, casting) < 0.15f)));
                    // With no match, the search repeats every physics step while the locks stay
                    // turned.
                    if (Held == null)
                        return;
                    // The world pose is kept. Because the container is kinematic, it then moves
                    // with the head.
                    Held.transform.SetParent(transform, true);
                    Debug.Log(string.Format(CultureInfo.InvariantCulture, "Spreader at {0:F1} s: twist locks locked on {1}", Time.time, Held.name));
                }
                else if (Held != null && !turned)
                {
                    // The container returns to the scene root where it stands.
                    Held.transform.SetParent(null, true);
                    Debug.Log(string.Format(CultureInfo.InvariantCulture, "Spreader at {0:F1} s: twist locks open, {1} set down", Time.time, Held.name));
                    Held = null;
                }
            }

            // The four corner castings on the container's top
            static IEnumerable<Vector3> Castings(ContainerDescriptor container)
            {
                var box = container.GetComponent<BoxCollider>();
                // Each corner of the box's top, moved inward 0.09 m across and 0.1 m along: the
                // casting's centre.
                foreach (float x in new[] { -1f, 1f })
                    foreach (float z in new[] { -1f, 1f })
                        yield return container.transform.TransformPoint(box.center + Vector3.Scale(box.size * 0.5f, new Vector3(x, 1f, z)) - new Vector3(x * 0.09f, 0f, z * 0.1f));
            }
        }

        public class ReachStackerLog : Kinds.Log
        {
            protected override void Describe(IVehicle vehicle)
            {
                var spreader = vehicle.GetInteriorComponent<SpreaderController>();
                var head = vehicle.GetInteriorComponent<ISpreader>().GetSpreader();
                if (spreader == null)
                    return;
                var held = head.GetComponent<TwistLocks>().Held;
                var container = Object.FindObjectOfType<ContainerDescriptor>();
                float Angle(ConfigurableJoint joint) => Quaternion.Angle(joint.transform.localRotation, Quaternion.identity);
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Reach stacker at {0:F0} s: arm {1:F0} deg, telescope {2:F2} m, head tilt {3:F0} deg, turn {4:F0} deg, beams out {5:F2} m, twist locks {6:F0} deg, head at {7:F2} m, container {8}",
                    Time.time, Angle(spreader.arm), spreader.armExt.transform.localPosition.z, Angle(spreader.rotorA), Angle(spreader.rotorB),
                    spreader.spreaderRight.transform.localPosition.x - SpreaderBeam, Angle(spreader.twistLockList[0]), head.position.y - spreader.transform.position.y,
                    container == null ? "none" : string.Format(CultureInfo.InvariantCulture, "{0} at {1:F2} m", held != null ? "held" : "free", container.transform.position.y - spreader.transform.position.y)));
            }
        }
        }

    // The reach stacker's yard: a 20 ft container (25 t), set on the ground lengthwise under the spreader's
    // reach with its telescope out (10 m ahead of the arm's pivot),
    // once the machine stands in the scene
    public class ContainerYard : MonoBehaviour
    {
        public static void Install(string machine)
        {
            if (machine != Vehicles.ReachStacker)
                return;
            var container = new GameObject("Container");
            var graphic = new GameObject("Graphic_PF");
            graphic.transform.SetParent(container.transform, false);
            container.AddComponent<ContainerDescriptor>().Graphic_PF = graphic;
            var box = container.AddComponent<BoxCollider>();
            // 2.44 × 2.59 × 6.06 m, a 20 ft container's size. Its centre sits at half height, so
            // the bottom rests at the transform's y.
            box.size = new Vector3(2.44f, 2.59f, 6.06f);
            box.center = new Vector3(0f, box.size.y / 2f, 0f);
            var body = container.AddComponent<Rigidbody>();
            body.mass = 25000f;
            // Kinematic, so the container stays where it is placed and follows the spreader once
            // parented.
            body.isKinematic = true;
            container.AddComponent<ContainerYard>();
        }

        void Update()
        {
            var spreader = Object.FindObjectOfType<SpreaderController>();
            if (spreader == null)
                return;
            // The container is placed once, 8.5 m ahead in the machine's frame and turned with it.
            // It waits while no spreader exists.
            transform.position = spreader.transform.TransformPoint(new Vector3(0f, 0f, 8.5f));
            transform.rotation = spreader.transform.rotation;
            enabled = false;
        }
    }
}
