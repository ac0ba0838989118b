// The minimap's assets that the repo does not hold, built in code: the minimap service's prefab (the minimap's prefab
// with its camera, the icons of the trainee's and the instructor's machine, the relocation and free spawn behaviours),
// the minimap's panel on the dumper's screen, the turn of the machine that the instructor asks from the minimap (on the
// machine's physics piece) and the second monitor (the instructor's) that the relocation reads. A log reads the map's
// icons once a simulated second.
using System.Globalization;
using System.Linq;
using minimap;
using TellaDor.HUD;
using TellaDor.HUD.Panels.Map;
using TellaDor.HUD.Services;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public static class Minimap
    {
        public static void Register(System.Func<string, GameObject> prefab)
        {
            var map = prefab("Minimap");
            var logic = map.AddComponent<LogicMinimap>();
            logic.MinimapCamera = new GameObject("MinimapCamera").AddComponent<Camera>();
            logic.MinimapCamera.transform.SetParent(map.transform, false);

            var service = prefab(HUDInstaller.MiniMapServicePrefab);
            var miniMapService = service.AddComponent<MiniMapService>();
            Vehicles.SetField(miniMapService, "_miniMapPrefab", map);
            Vehicles.SetField(miniMapService, "_playerIcon", new bl_MMItemInfo());
            Vehicles.SetField(miniMapService, "_instructorIcon", new bl_MMItemInfo());
            AddChild(service, "Relocation").AddComponent<MinimapUserVehicleRelocation>();
            AddChild(service, "SpawnOnClick").AddComponent<MinimapSpawnUserOnClick>();
            Resources.Register(HUDInstaller.MiniMapServicePrefab, service);

            // The instructor's monitor, beside the trainee's
            var gui = Resources.Load<GameObject>(HUDInstaller.GUIServicePrefab).GetComponent<GUIService>();
            gui.GetMonitors.Add(new HUDMonitor { m_localPosition = new Vector3(1920f, 0f, 0f) });

            // Each AGX machine's model (its physics piece, the user vehicle's Model3D, which the map's icon follows)
            // follows its chassis body
            foreach (var machine in Resources.Load<GameObject>("VehicleDatabase").GetComponent<VehicleFactory.VehiclePiecesCollection>().MotorVehicles)
            {
                var piece = Resources.Load<GameObject>(machine.physicsPrefab.assetNameInBundle);
                var chassis = piece.GetComponentsInChildren<AGXUnity.RigidBody>(true).FirstOrDefault(b => b.name == "Chassis");
                if (chassis != null)
                    piece.AddComponent<FollowChassis>().chassis = chassis.transform;
            }

            // The dumper's body turns around when the instructor clicks it on the map with Left Shift held
            var physics = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics");
            physics.AddComponent<EventTrigger>();
            physics.AddComponent<MinimapUserVehicleRotation>().Target = physics.GetComponentsInChildren<Transform>(true).First(t => t.name == "Chassis");
        }

        public static void Panel(GameObject screen)
        {
            var go = AddChild(screen, "MinimapPanel");
            var descriptor = go.AddComponent<HDES_IG_MinimapPanel>();
            descriptor.RootPanel = go;
            go.AddComponent<CanvasGroup>();
            descriptor.Background = AddChild(go, "Background").AddComponent<RectTransform>();
            descriptor.Background.sizeDelta = new Vector2(200f, 200f);
            descriptor.miniMapCanvas = AddChild(go, "MapCanvas").AddComponent<Canvas>();
            descriptor.DragArea = AddChild(go, "DragArea");
            descriptor.DragArea.AddComponent<MinimapDragArea>();
            go.AddComponent<HCOM_IG_MinimapPanel>();
            go.AddComponent<Log>();
        }

        static GameObject AddChild(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // The model keeps its place on the chassis; its bodies keep theirs, which the physics sets
        public class FollowChassis : MonoBehaviour
        {
            public Transform chassis;
            Vector3 position;
            Quaternion rotation;

            void Start()
            {
                position = transform.InverseTransformPoint(chassis.position);
                rotation = Quaternion.Inverse(transform.rotation) * chassis.rotation;
            }

            void LateUpdate()
            {
                var bodies = GetComponentsInChildren<AGXUnity.RigidBody>();
                var poses = bodies.Select(b => (b.transform.position, b.transform.rotation)).ToArray();
                transform.rotation = chassis.rotation * Quaternion.Inverse(rotation);
                transform.position = chassis.position - transform.rotation * Vector3.Scale(transform.lossyScale, position);
                for (int i = 0; i < bodies.Length; i++)
                    bodies[i].transform.SetPositionAndRotation(poses[i].position, poses[i].rotation);
            }
        }

        class Log : MonoBehaviour
        {
            int second;

            void Update()
            {
                if (Mathf.FloorToInt(Time.time) <= second) return;
                second = Mathf.FloorToInt(Time.time);
                var map = FindObjectOfType<LogicMinimap>();
                if (map == null || GetComponent<CanvasGroup>().alpha == 0f) return;
                var body = FindObjectOfType<MinimapUserVehicleRotation>()?.Target;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Minimap at {0:F0} s: ", Time.time) + string.Join(", ", map.Items.Select(i =>
                    string.Format(CultureInfo.InvariantCulture, "{0} at ({1:F1}, {2:F1})", i.Value.name, i.Value.anchoredPosition.x, i.Value.anchoredPosition.y))) +
                    (body == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, "; the machine's body at ({0:F1}, {1:F1}) heading {2:F0} deg",
                        body.position.x, body.position.z, body.eulerAngles.y)));
            }
        }
    }
}
