using System.Collections.Generic;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The replay's assets that the repo does not hold, built in code: the record service's prefab with the object it
    /// creates for the scene's recorders, and the replay's marks on the machine's pieces (each piece is a replay object
    /// that the Replay mode creates again by its resource name; the physics piece lists the AGX bodies whose
    /// transforms the replay records, the dump body among them).
    /// </summary>
    public static class Replay
    {
        public static void Register(System.Func<string, GameObject> prefab)
        {
            var serviceRecorder = prefab("ServiceRecorder");
            serviceRecorder.AddComponent<ReplayIdentity>().prefabName = serviceRecorder.name;
            Resources.Register(serviceRecorder.name, serviceRecorder);
            var recordService = prefab(ReplayInstaller.RecordServicePrefab);
            recordService.AddComponent<RecordService>().serviceRecorder = serviceRecorder;
            Resources.Register(ReplayInstaller.RecordServicePrefab, recordService);

            foreach (string machine in new[] { Vehicles.Machine, Vehicles.Forklift })
            {
                foreach (string piece in new[] { "Root", "Physics", "CameraPivot" })
                {
                    var go = Resources.Load<GameObject>("Vehicles/" + machine + "/" + piece);
                    go.AddComponent<ReplayIdentity>().prefabName = go.name;
                    go.AddComponent<RegistrableIdentity>().registryTypes.Add(RegistryType.Replay);
                }
            }

            var physics = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics");
            var bodies = new List<Transform>();
            foreach (var body in physics.GetComponentsInChildren<AGXUnity.RigidBody>(true))
                bodies.Add(body.transform);
            physics.AddComponent<AGXMultipleRigidbodiesDescriptor>().Transforms = bodies;
            physics.AddComponent<DumperVPPDescriptor>().BucketTransform = bodies.Find(body => body.name == "DumpBody");
        }
    }
}
