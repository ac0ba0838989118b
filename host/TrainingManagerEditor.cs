// The training manager's scene parts that the Unity project holds as assets: the free routes' settings and the circuit
// lines' (CircuitLines.Settings: scriptable-object installers, with the prefabs they name) and installers, the prefabs of the AGX
// items of the exercise (the AGX big cone, the pipeline, the small deformable mound and its terrain), and the editor's
// item creator and route creator with their prefabs. Once the load completes, the author opens the exercise in the
// editor (as its menu does): the item creator restores the exercise's items and the route creator its routes; the log
// shows what the steps built.
using System.Linq;
using System.Reflection;
using AGXUnity;
using AGXUnity.Utils;
using MojoSharp.SmartObjects;
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace Host
{
    public static class TrainingManagerEditor
    {
        /// <summary>
        /// This is the inactive holder of every object Register makes, and its being non-null shows
        /// that Register has already run.
        /// </summary>
        static GameObject prefabs;
        /// <summary>
        /// Register builds it once, and later Install calls and the injected scene objects reuse
        /// it.
        /// </summary>
        static FreeRoutesSettingsInstaller freeRoutes;
        static TrainingManagerPrefabs tmPrefabs;

        /// <summary>
        /// Register must run first, because freeRoutes is added right after it. The installers are
        /// added to the context's lists, and then the editor object gets the item creator, the
        /// route creator and OpenExercise.
        /// </summary>
        public static void Install(GameObject go, SceneContext context)
        {
            Register();
            context.ScriptableObjectInstallers.Add(freeRoutes);
            context.ScriptableObjectInstallers.Add(CircuitLines.Settings);
            context.Installers.Add(go.AddComponent<SceneInstaller>());
            context.Installers.Add(go.AddComponent<FreeRoutesInstaller>());
            context.Installers.Add(go.AddComponent<CircuitLinesInstaller>());
            var editor = new GameObject("TrainingManagerEditor");
            var itemCreator = editor.AddComponent<ItemCreatorManager>();
            // Fills each private [SerializeField] field of ItemCreatorManager with an object named
            // after the field without "Prefab", so a field fooPrefab gets "foo". A GameObject
            // field takes the object itself, and any other field takes the component of its own
            // type. Every call makes new objects under the holder.
            foreach (FieldInfo field in typeof(ItemCreatorManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                         .Where(f => f.IsDefined(typeof(SerializeField))))
                field.SetValue(itemCreator, field.FieldType == typeof(GameObject)
                    ? Prefab(field.Name.Replace("Prefab", ""))
                    : Prefab(field.Name.Replace("Prefab", ""), field.FieldType).GetComponent(field.FieldType));
            editor.AddComponent<TellaDor.Services.TrainingManager.RouteCreatorManager>();
            editor.AddComponent<OpenExercise>();
        }

        public class SceneInstaller : MonoInstaller
        {
            /// <summary>
            /// Binds the one instance Register built, including its SmallMoundTerrainData.
            /// </summary>
            public override void InstallBindings() => Container.BindInstance(tmPrefabs);
        }

        public class OpenExercise : MonoBehaviour
        {
            [Inject] IOrchestrator orchestrator;
            [Inject] ITrainingManagerSceneService tmService;

            /// <summary>
            /// Subscribes in Start, after injection has set orchestrator, and unsubscribes in
            /// OnDestroy so a destroyed editor gets no later load callbacks.
            /// </summary>
            void Start() => orchestrator.OnLoadComplete += Open;

            void OnDestroy() => orchestrator.OnLoadComplete -= Open;

            void Open()
            {
                // Items are restored before routes are set up, and the logs that follow report
                // what those steps built.
                GetComponent<ItemCreatorManager>().Restore();
                GetComponent<TellaDor.Services.TrainingManager.RouteCreatorManager>().InitializeInScene();
                foreach (SmartAsset smart in FindObjectsOfType<SmartAsset>().Where(s => s.GetComponent<RigidBody>() != null))
                    Debug.Log($"[TrainingManager] AGX asset {smart.name}: body at {smart.GetComponent<RigidBody>().Native.getPosition().ToHandedVector3()}, " +
                              $"{(smart.HasMethod("Start") ? "with" : "without")} its Start script");
                Debug.Log("[TrainingManager] Ditches of the exercise: " + string.Join(", ", tmService.Ditches.Select(ditch => ditch.ID)));
                // Skips anything under the TrainingManagerPrefabs holder.
                foreach (var mound in FindObjectsOfType<AGXUnity.Model.DeformableTerrain>().Where(t => t.transform.root.name != "TrainingManagerPrefabs"))
                    Debug.Log($"[TrainingManager] Mound {mound.transform.root.name}: deformable terrain on, its own terrain data " +
                              $"({mound.transform.root.GetComponentInChildren<Terrain>().terrainData != tmPrefabs.SmallMoundTerrainData})");
                Debug.Log("[TrainingManager] Free routes' characters: " + string.Join(", ", freeRoutes.FreeRoutesInstaller.characterOptions.Keys));
            }
        }

        static void Register()
        {
            // Later calls return at once and reuse the holder, instances and registrations made
            // the first time.
            if (prefabs != null) return;
            prefabs = new GameObject("TrainingManagerPrefabs");
            // Children of an inactive holder stay inactive, so they serve as templates, and
            // DontDestroyOnLoad keeps them across scene loads.
            prefabs.SetActive(false);
            Object.DontDestroyOnLoad(prefabs);

            tmPrefabs = ScriptableObject.CreateInstance<TrainingManagerPrefabs>();
            tmPrefabs.SmallMoundTerrainData = new TerrainData { name = "SmallMound" };
            // Resource also registers the object in Resources under its name, which Prefab does
            // not.
            var cone = Resource("BigCone_PF_Base_AGX_Variant", typeof(RigidBody), typeof(NetworkIdentity), typeof(BoxCollider));
            cone.AddComponent<MultiTag>().Tags.Add(Tags.Cone);
            var pipe = Resource("PipelineBasic_PF Variant_AGX", typeof(RigidBody), typeof(NetworkIdentity), typeof(PipelineDepthController));
            pipe.AddComponent<BoxCollider>().size = new Vector3(1, 1, 10);
            pipe.AddComponent<MultiTag>();
            var mound = Resource("DeformableMound_Small_AGX", typeof(NetworkIdentity));
            // Both of the mound's children start inactive.
            Child(mound, "Terrain", typeof(Terrain), typeof(TerrainCollider)).SetActive(false);
            Child(mound, "DeformableTerrain", typeof(AGXUnity.Model.DeformableTerrain)).SetActive(false);
            // The editor's copies of the assets
            Resource("BigCone_PF", typeof(BoxCollider));
            // The editor's pipe and mound copies carry their item type, and the cone copy carries
            // only a box collider.
            Resource("PipelineBasic_PF_TM").AddComponent<TMItemTypeDescriptor>().ItemType = TMItemType.Pipe;
            Resource("DeformableMound_Small_TM").AddComponent<TMItemTypeDescriptor>().ItemType = TMItemType.Mound;

            freeRoutes = ScriptableObject.CreateInstance<FreeRoutesSettingsInstaller>();
            // New routes are named from "Route", start at 20 km/h and loop, and the other settings
            // use their defaults.
            freeRoutes.FreeRoutesInstaller = new FreeRoutesInstaller.FreeRouteSettings
            {
                freeRouteLineRenderer = Prefab("FreeRouteLineRenderer", typeof(FreeRouteLineRenderer)),
                freeRouteNodePrefab = Prefab("FreeRouteNode", typeof(FreeRouteNode)),
                freeRoutesRuntimeManager = Prefab("FreeRouteRuntimeManager", typeof(FreeRouteRuntimeManager)),
                editFreeRoutesCanvas = Prefab("EditFreeRoutesCanvas", typeof(EditFreeRoutesCanvas)),
                dumper770Empty = Prefab("NPC_Caterpillar775G_Empty_TM"),
                dumper770Loaded = Prefab("NPC_Caterpillar775G_Loaded_TM"),
                construsimPedestrian = Prefab("Workman_TM", typeof(Animator), typeof(NetworkIdentity)),
                wheelChair = Prefab("WheelChair_TM"),
                routeDefaultSettings = new RouteDefaultSettings { baseName = "Route", initialSpeedInKmh = 20, loop = true },
                nodeDefaultSettings = new NodeDefaultSettings(),
                nodeUISettings = new NodeUISettings(),
                arrowAnimationSettings = new ArrowAnimationSettings(),
            };
        }

        /// <summary>
        /// Needs the holder to exist, so it is called only after Register has run. The object keeps
        /// its local transform values under the holder.
        /// </summary>
        static GameObject Prefab(string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(prefabs.transform, false);
            return go;
        }

        static GameObject Resource(string name, params System.Type[] components)
        {
            var go = Prefab(name, components);
            Resources.Register(name, go);
            return go;
        }

        /// <summary>
        /// Works like Prefab but under the given parent, and the object is never registered.
        /// </summary>
        static GameObject Child(GameObject parent, string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
