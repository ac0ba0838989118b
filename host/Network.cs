/*
 * Wires a dumper's physics object for networking and logs, from the server, what that object
 * sends. AddDumperSyncs gives the object a network identity with local-player authority, a
 * DumperDescriptor whose dump axis, cylinder and piston are found under the dump body, the
 * transform, hierarchy, bucket and load syncs, and then NetLog. PhysicsManager puts the network
 * physics manager under a scene. NetLog reads the identity and syncs that AddDumperSyncs adds,
 * once per whole second of game time.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Host
{
    public static class Network
    {
        public static void AddDumperSyncs(GameObject physics, Transform dumpBody)
        {
            physics.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            var descriptor = physics.AddComponent<DumperDescriptor>();
            // The dump parts as the model holds them, which follow the dump body
            Transform Part(string name) => ReplayNet.Child(dumpBody.gameObject, name).transform;
            descriptor.dumpAxis = Part("DumpAxis");
            descriptor.telescopicCylinder = new MachineryDescriptor.TelescopicCylinder
            {
                axis = Part("CylinderAxis"),
                link = Part("CylinderLink"),
                pistons = new[] { new MachineryDescriptor.Piston { t = Part("Piston") } },
            };
            NetAuthorityBehaviour.AddTo(physics, typeof(GameObjectTransformSync));
            NetAuthorityBehaviour.AddTo(physics, typeof(HierachySync));
            NetAuthorityBehaviour.AddTo(physics, typeof(HierarchyStatusSync));
            // This sync type is looked up by its name in the Assembly-CSharp assembly rather than
            // referenced directly.
            NetAuthorityBehaviour.AddTo(physics, System.Type.GetType("DumperBucketSync, Assembly-CSharp"));
            // The load's syncs find the machine's load on its live piece when they start; a prefab's pieces here are asleep
            foreach (var loadSync in new NetAuthorityBehaviour[] { physics.AddComponent<LoadManagerSync>(), physics.AddComponent<BucketManagerSync>() })
                loadSync.sendRate = 6;
            physics.AddComponent<NetLog>();
        }

        public static void PhysicsManager(GameObject scene) =>
            new GameObject("NetworkPhysicsManager").AddComponent<AlgoryxNetworkPhysicsManager>().transform.SetParent(scene.transform, false);

        public class NetLog : MonoBehaviour
        {
            int second;
            int messages;

            void Update()
            {
                var identity = GetComponent<NetworkIdentity>();
                // Only the server logs, and only when game time enters a new whole second: second
                // starts at 0, so the first log comes at 1 s; at 2.3 s the floor 2 passes second 1
                // and logs, and at 2.9 s it does not.
                if (!identity.isServer || Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                var parts = GetComponents<NetworkTransformChild>().Where(c => c.target).Select(c => c.target.name).ToList();
                var syncs = GetComponents<NetAuthorityBehaviour>().Select(s => s.GetType().Name);
                // sent is the server's running count of outgoing messages; subtracting messages,
                // the count at the last log, gives the last second's share, which is the whole
                // total at the first log.
                NetworkServer.GetStatsOut(out int sent, out _, out _, out _);
                // A machine with no network transform sends no position
                var transformSync = GetComponent<NetworkTransform>();
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Net at {0:F0} s: machine netId {1}{2} with {3} parts' poses ({4}); syncs {5}; {6} commands and RPCs in the last second",
                    Time.time, identity.netId, transformSync != null ? " sent at " + Format(transformSync.lastSentPosition) : string.Empty, parts.Count, string.Join(", ", parts), string.Join(", ", syncs), sent - messages));
                messages = sent;
            }

            static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);
        }
    }
}
