/*
 * Builds the scenery's shared settings and service prefabs once, then hands them to each scene's
 * installers. Register fills the static fields from the prefab factory: it calls the builders for
 * environment, shadow, vegetation, traffic and post-processing settings, and it adds the cab,
 * windshield and mirrors to the machine's physics prefab. Install reads those fields, so it must
 * run after Register, or the installers get nulls. Several private fields of other types are
 * written by reflection, so their names must match exactly.
 */
using System;
using System.Linq;
using System.Reflection;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehicleFactory;
using Zenject;

namespace Host
{
    public static class Scenery
    {
        // The scenery's road, its allowed ground
        public static readonly PhysicMaterial Asphalt = new PhysicMaterial();
        /// <summary>
        /// Created by Register and handed unchanged to every SceneryInstaller in Install; null
        /// until Register runs.
        /// </summary>
        static ScenesDataSetting scenesData;
        /// <summary>
        /// Template for every scene: Install gives each EnvironmentInstaller a shallow copy of it,
        /// not this object.
        /// </summary>
        static EnvironmentInstaller.Settings environment;
        /// <summary>
        /// Prefab references kept from Register until Install assigns them to the SceneryInstaller.
        /// </summary>
        static GameObject trafficService, encapsulateCollider, vegetationService;

        public static void Register(Func<string, GameObject> prefab)
        {
            scenesData = ScriptableObject.CreateInstance<ScenesDataSetting>();
            // Only the DEFAULT entry of the fresh asset is filled here; every setting below goes
            // into this one modifier.
            ScenesDataModifier shared = scenesData.Setting[new ScenesDataKey(SceneryParams.TScenery.DEFAULT)];
            var basic = ScriptableObject.CreateInstance<BasicScenerySetting>();
            basic.asphaltGround = AsphaltGroundType.DIRT;
            basic.allowedGrounds = new[] { Asphalt };
            shared.BasicScenerySetting = basic;
            shared.EnvSetting = EnvironmentSetting();
            shared.EnviroSkySettings = ScriptableObject.CreateInstance<EnviroSkySetting>();
            shared.ShadowSetting = ShadowSetting();
            shared.VegetationSetting = Vegetations();
            shared.TrafficSetting = TrafficSetting(prefab);
            shared.CameraScenerySetting = Cameras.ScenerySetting();
            shared.MinimapSetting = ScriptableObject.CreateInstance<MinimapSetting>();
            shared.SpawnPointSetting = ScriptableObject.CreateInstance<SpawnPointSetting>();
            shared.PostProcessingSetting = PostProcessing(prefab);

            // AddComponent returns the component, so the physic-environment and ground-manager
            // fields hold components, while environmentService and _enviroSky hold GameObjects.
            environment = new EnvironmentInstaller.Settings
            {
                environmentService = prefab("EnvironmentService"),
                _enviroSky = prefab("EnviroSky"),
                physicEnvironmentServicePrefab = prefab("PhysicEnvironmentService").AddComponent<PhysicEnvironmentService>(),
                extendedGroundManagerPrefab = prefab("GroundMaterials").AddComponent<ExtendedGroundMaterialManager>()
            };
            // Added after the initializer because environmentService holds the GameObject that
            // needs the component.
            environment.environmentService.AddComponent<EnvironmentService>();
            environment.debugEnvironmentService = prefab("DebugEnvironmentService");
            environment.debugEnvironmentService.AddComponent<DebugEnvironmentService>();
            // The fake service and the debug service are the same object, so one component serves
            // both fields.
            environment.fakeEnvironmentService = environment.debugEnvironmentService;
            environment.tmEnvironmentService = prefab("TMEnvironmentService");
            environment.tmEnvironmentService.AddComponent<TMEnvironmentService>();
            environment._enviroSky.AddComponent<EnviroSky>();
            environment._enviroSky.AddComponent<EnviroSkyMgr>();
            // in VR (a VR station) the same sky
            environment._enviroSkyVR = environment._enviroSky;
            // Changes the machine's physics prefab in place; Mirrors, called from Cab, also loads
            // the machine's Root prefab and changes its input.
            Cab(Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics"));
            trafficService = prefab("TrafficService");
            trafficService.AddComponent<AlgoryxTrafficService>();
            encapsulateCollider = prefab("TrafficEncapsulateCollider");
            // Vegetation reads the EnviroSkyMgr added to _enviroSky above, so it must run after
            // that component exists.
            Vegetation(prefab);
        }

        // The vegetation's service, the sky's sun and wind zone that it gives the vegetation, and the country's
        // vegetation (ES: Mediterranean, EN: Continental).
        static void Vegetation(Func<string, GameObject> prefab)
        {
            vegetationService = prefab("VegetationService");
            vegetationService.AddComponent<VegetationService>();
            // Registered under the prefab's own name, the same object Install later gives the
            // SceneryInstaller.
            Resources.Register(vegetationService.name, vegetationService);
            // The sun and the wind zone are children of the sky, so they are created whenever the
            // sky prefab is.
            var sky = environment._enviroSky.GetComponent<EnviroSkyMgr>();
            sky.Components.DirectLight = new GameObject("Sun");
            sky.Components.DirectLight.transform.SetParent(sky.transform, false);
            sky.Components.DirectLight.AddComponent<Light>();
            var wind = new GameObject("WindZone");
            wind.transform.SetParent(sky.transform, false);
            sky.Components.windZone = wind.AddComponent<WindZone>();
            // Each language of the configuration screen (data/ConfigurationParameters.xml) has its country's vegetation
            foreach (var (language, vegetation) in new[] { ("ES", VegetationSetting.TVegetation.MEDITERRANEAN), ("EN", VegetationSetting.TVegetation.CONTINENTAL) })
            {
                var localization = ScriptableObject.CreateInstance<VegetationLocalizationSetting>();
                localization.VegetationType = vegetation;
                // For example, the ES pair registers a Mediterranean setting at
                // "Localization/ES/VegetationLocalizationSetting".
                Resources.Register("Localization/" + language + "/" + nameof(VegetationLocalizationSetting), localization);
            }
        }

        // The scenery's post-processing: a profile for each daytime, which the environment puts in the scene
        static PostProcessingSetting PostProcessing(Func<string, GameObject> prefab)
        {
            var setting = ScriptableObject.CreateInstance<PostProcessingSetting>();
            // The asset comes with its keys already present; each key gets its own profile object,
            // named from the key's Daytime as text.
            foreach (var key in setting.Setting.Keys)
            {
                setting.Setting[key].MainPostProcessingProfile = prefab("PostProcessing_" + key.Daytime);
                // Each profile carries a ProfileLog, which reports it once it starts in a scene.
                setting.Setting[key].MainPostProcessingProfile.AddComponent<ProfileLog>();
            }
            return setting;
        }

        public class ProfileLog : MonoBehaviour
        {
            /// <summary>
            /// Static, so it is shared by every ProfileLog: a profile is logged only when its name
            /// differs from the one last logged.
            /// </summary>
            static string shown;

            void Start()
            {
                // The assignment inside the expression updates shown before logging; starting A,
                // A, B, A logs three times, since only the second A repeats.
                if (name != shown) Debug.Log("Post-processing profile " + (shown = name) + " in the scene");
            }
        }

        // Half the grass, the quarry's baked Mediterranean vegetation, and more snow on the plants the harder it snows.
        static VegetationSetting Vegetations()
        {
            var setting = ScriptableObject.CreateInstance<VegetationSetting>();
            // Half of the full grass density.
            setting.simulationDensity.grassDensity = 0.5f;
            var package = ScriptableObject.CreateInstance<AwesomeTechnologies.Vegetation.PersistentStorage.PersistentVegetationStoragePackage>();
            package.name = "QuarryMediterranean";
            // The package is an empty asset whose name is the only link to the stored vegetation
            // data.
            setting.Packages.Add(new VegetationSetting.VegetationPackage { Vegetation = VegetationSetting.TVegetation.MEDITERRANEAN, Package = package });
            var continental = ScriptableObject.CreateInstance<AwesomeTechnologies.Vegetation.PersistentStorage.PersistentVegetationStoragePackage>();
            continental.name = "QuarryContinental";
            setting.Packages.Add(new VegetationSetting.VegetationPackage { Vegetation = VegetationSetting.TVegetation.CONTINENTAL, Package = continental });
            // Each intensity's snow value is its integer value over 3 as a float: 0 gives 0, 3
            // gives 1.0. Dividing by 3 as an integer would drop 1 and 2 to 0.
            foreach (EnvironmentParams.TIntensity intensity in Enum.GetValues(typeof(EnvironmentParams.TIntensity)))
                setting.Setting[new VegetationSetting.VegetationKey(intensity)] = (int)intensity / 3f;
            return setting;
        }

        /// <summary>
        /// The returned object is named after the scenario. The hierarchy is Terrain, then
        /// VegetationStudioManager, then VegetationSystemPro, with the storage on the system's
        /// object. The system is added to the manager's list, so the manager holds it.
        /// </summary>
        public static GameObject Terrain(string scenario)
        {
            var terrain = new GameObject(scenario + " Terrain");
            var manager = new GameObject("VegetationStudioManager");
            manager.transform.SetParent(terrain.transform, false);
            var system = new GameObject("VegetationSystemPro");
            system.transform.SetParent(manager.transform, false);
            var vegetation = system.AddComponent<AwesomeTechnologies.VegetationSystem.VegetationSystemPro>();
            vegetation.PersistentVegetationStorage = system.AddComponent<AwesomeTechnologies.Vegetation.PersistentStorage.PersistentVegetationStorage>();
            manager.AddComponent<AwesomeTechnologies.VegetationStudio.VegetationStudioManager>().VegetationSystemList.Add(vegetation);
            // The log object is created at the scene root and then moved under the terrain,
            // keeping its local transform.
            new GameObject("VegetationLog").AddComponent<VegetationLog>().transform.SetParent(terrain.transform, false);
            Network.PhysicsManager(terrain);
            return terrain;
        }

        // The scenery's traffic: at most 10 cars, six in ten Golfs and four in ten rigid trucks, each a root with its
        // AI and type, a physics piece with its AGX body and tags, and its graphics; the session records each piece.
        static TrafficSetting TrafficSetting(Func<string, GameObject> prefab)
        {
            var setting = ScriptableObject.CreateInstance<TrafficSetting>();
            setting.TotalAmountOfCars = 10;
            // The two shares add to 100, so each is a percentage of the 10 cars: 6 Golfs and 4
            // trucks.
            foreach (var (id, share) in new[] { (TrafficVehicleInfo.Id.Golf, 60f), (TrafficVehicleInfo.Id.RigidTruck, 40f) })
            {
                setting.VehiclesIds.Add(new TrafficSetting.TrafficVehicleProportion { Id = id, Proportion = share });
                // The collection's id is the enum's integer value and its name is the enum's text,
                // for example "Golf".
                var pieces = new TrafficVehiclePieceCollection { id = (int)id, name = id.ToString() };
                // For example, "Traffic/Golf/" gives the prefabs "Traffic/Golf/Root",
                // "Traffic/Golf/Physics" and "Traffic/Golf/Model3D".
                string path = "Traffic/" + id + "/";
                var root = prefab(path + "Root");
                root.AddComponent<TSTrafficAI>();
                root.AddComponent<TrafficVehicleType>().VehicleInfo = id;
                var physics = prefab(path + "Physics");
                // its body, which the replay puts back where it was
                physics.AddComponent<AGXMultipleRigidbodiesDescriptor>().Transforms = new System.Collections.Generic.List<Transform> { physics.AddComponent<AGXUnity.RigidBody>().transform };
                physics.AddComponent<MultiTag>();
                // Each piece is registered, tagged for replay and set into the matching private
                // field of the collection under the same name.
                foreach (var (field, piece) in new[] { ("rootPrefab", root), ("physicsPrefab", physics), ("model3DPrefab", prefab(path + "Model3D")) })
                {
                    Resources.Register(piece.name, piece);
                    piece.AddComponent<TellaDor.Services.Replay.ReplayIdentity>().prefabName = piece.name;
                    // GetField returns null for a name that isn't a private instance field, and
                    // SetValue then throws, so these strings must match the collection's fields.
                    typeof(TrafficVehiclePieceCollection).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
                        .SetValue(pieces, new VehiclePiece { instantiateFrom = VehiclePiece.InstantiateFrom.Bundle, assetNameInBundle = piece.name });
                }
                setting.Vehicles.Add(pieces);
            }
            return setting;
        }

        // The scene's road network: two lanes along the quarry's track, at 50 and 30 km/h.
        static void Roads()
        {
            // Called from Install, so each scene installed gets its own new RoadNetwork object in
            // the active scene.
            new GameObject("RoadNetwork").AddComponent<TSMainManager>().lanes = new[] { Lane(0f, 50f), Lane(4f, 30f) };
        }

        /// <summary>
        /// Five points 20 m apart along x at a fixed z: Lane(4, 30) runs from (0, 0, 4) to (80, 0,
        /// 4) with a 30 km/h limit.
        /// </summary>
        static TSLaneInfo Lane(float z, float maxSpeed)
        {
            var points = new TSPoints[5];
            for (int i = 0; i < points.Length; i++)
                points[i] = new TSPoints { point = new Vector3(20f * i, 0f, z) };
            return new TSLaneInfo { points = points, maxSpeed = maxSpeed };
        }

        // The dumper's cab: its body's mesh, whose glass is of the SMK glass shader, the windshield with the particles
        // of the rain that falls on it, and the wind's drag on the machine.
        static void Cab(GameObject physics)
        {
            var body = new GameObject("Body");
            body.transform.SetParent(physics.transform, false);
            var mesh = body.AddComponent<SkinnedMeshRenderer>();
            // The one shared material is the glass; the mesh gets no other material.
            mesh.sharedMaterials = new[] { new Material(Shader.Find("CustomShaders/Vehicles/SMKGlass")) { name = "Glass" } };
            // GetOrAddComponent keeps an existing descriptor and only sets its main mesh.
            physics.GetOrAddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = mesh;
            // The component is looked up by its type name as a string, and its private "body"
            // field is set to the new child.
            Vehicles.SetField(physics.GetComponent("PiecesParentDescriptor"), "body", body);
            physics.AddComponent<DynamicWind.RegionWind.DragForce>();
            var windshield = new GameObject("Windshield");
            windshield.transform.SetParent(physics.transform, false);
            windshield.AddComponent<TellaDor.Vehicles.WindshieldManager>();
            var rain = new GameObject("RainOnGlass");
            rain.transform.SetParent(windshield.transform, false);
            rain.AddComponent<ParticleSystem>();
            Mirrors(physics);
        }

        // The cab's rearview mirrors, left and right of the interior, each with its camera, and their breakdowns, which
        // the instructor's mirror buttons break.
        static void Mirrors(GameObject physics)
        {
            // Each rearview mirror is listed in this interior descriptor, which is added to the
            // physics prefab.
            var interior = physics.AddComponent<InteriorDescriptor>();
            // Side -1 puts the left mirror at (-2.2, 3.5, 3) and +1 puts the right one at (2.2,
            // 3.5, 3) in the prefab's local space.
            foreach (var (name, side) in new[] { ("LeftRearview", -1f), ("RightRearview", 1f) })
            {
                var mirror = new GameObject(name);
                mirror.transform.SetParent(physics.transform, false);
                mirror.transform.localPosition = new Vector3(2.2f * side, 3.5f, 3f);
                mirror.AddComponent<Camera>();
                interior.rearviews.Add(mirror.transform);
            }
            // The true argument includes inactive children; the first controller found gets both
            // mirror breakdowns, and the call throws if there is none.
            physics.GetComponentInChildren<BaseBreakdownController>(true).breakdowns.AddRange(new Breakdown[] { new LeftMirrorsBroken(), new RightMirrorsBroken() });
            var root = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Root");
            // Reads the private module array by reflection and casts it, so the field's name and
            // array type must match ConfigurableInput.
            var modules = (BaseInputModule[])typeof(ConfigurableInput).GetField("inputModules", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(root.GetComponent<ConfigurableInput>());
            // First throws if the Root prefab has no BreakdownInput module.
            var buttons = modules.OfType<BreakdownInput>().First().breakdowns;
            // Each entry maps an action to a breakdown's integer Id, so the button and the
            // breakdown added above share that Id.
            buttons.Add(new BaseInputModule.InputToValue { actionId = RewiredActions.Breakdown_Break_Left_Mirror, value = (int)Id.LeftMirrorBroken });
            buttons.Add(new BaseInputModule.InputToValue { actionId = RewiredActions.Breakdown_Break_Right_Mirror, value = (int)Id.RightMirrorBroken });
        }

        /// <summary>
        /// Adds a SceneryInstaller and an EnvironmentInstaller to go and to the context's installer
        /// list.
        /// </summary>
        public static void Install(GameObject go, SceneContext context)
        {
            var scenery = go.AddComponent<SceneryInstaller>();
            scenery.scenesDataSetting = scenesData;
            context.Installers.Add(scenery);
            scenery.trafficServicePrefab = trafficService;
            scenery.encapsulateColliderPrefab = encapsulateCollider;
            scenery.vegetationServicePrefab = vegetationService;
            Roads();
            var installer = go.AddComponent<EnvironmentInstaller>();
            // A scene's installer starts from its serialized settings: the scenario may change its copy
            installer.environmentSettings = (EnvironmentInstaller.Settings)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(environment, null);
            context.Installers.Add(installer);
        }

        // The glass's rain, hail and snow: more drops, faster, the stronger the weather; the water on the asphalt.
        static EnvironmentSetting EnvironmentSetting()
        {
            var setting = ScriptableObject.CreateInstance<EnvironmentSetting>();
            var rain = ScriptableObject.CreateInstance<RainyModifier>();
            var hail = ScriptableObject.CreateInstance<HailModifier>();
            var snow = ScriptableObject.CreateInstance<SnowModifier>();
            rain.RainGlassIor = 1.33f;
            rain.StaticRainGlassIor = 1.2f;
            // Hail and snow are indexed with the rain's length, so their SetsModifier arrays must
            // be at least as long.
            for (int i = 0; i < rain.SetsModifier.Length; i++)
            {
                // Worked example for i = 3: rain bursts 60 to 120 particles at speed 5 with
                // intensities 1.0. Hail bursts 30 to 60 at speed 7 with hail 1.0 and glass 0.5.
                // Snow bursts 45 to 90 at speed 2.5. At i = 0 there are no particles.
                rain.SetsModifier[i] = new RainyModifier.Sets { BurstParticles = new Vector2(20 * i, 40 * i), StartSpeedParticles = 2 + i, StaticRainIntensity = i / 3f, RainIntensity = i / 3f, RainRefractionIntensity = i / 3f };
                hail.SetsModifier[i] = new HailModifier.Sets { BurstParticles = new Vector2(10 * i, 20 * i), StartSpeedParticles = 4 + i, StaticRainIntensity = i / 6f, HailIntensity = i / 3f, RainRefractionIntensity = i / 6f };
                snow.SetsModifier[i] = new SnowModifier.Sets { BurstParticles = new Vector2(15 * i, 30 * i), StartSpeedParticles = 1 + i / 2f, StaticRainIntensity = i / 6f, SnowIntensity = i / 3f, RainRefractionIntensity = i / 6f };
            }
            // The aquaplaning modifier keeps its default values.
            setting.Modifiers.AddRange(new ModifierEnvironment[] { rain, hail, snow, ScriptableObject.CreateInstance<AquaplaningModifier>() });
            return setting;
        }

        // Shadows drawn farther by day than at night.
        static ShadowSetting ShadowSetting()
        {
            var setting = ScriptableObject.CreateInstance<ShadowSetting>();
            foreach (EnvironmentParams.TDaytime daytime in Enum.GetValues(typeof(EnvironmentParams.TDaytime)))
            {
                ShadowValue value = setting.Setting[new ShadowKey(daytime)];
                // Night shadows reach 60 m and every other daytime reaches 150 m.
                value.ShadowDistance = daytime == EnvironmentParams.TDaytime.NIGHT ? 60f : 150f;
                value.ShadowCascades = ShadowCascades.FourCascades;
                value.ShadowCascade2Split = 0.33f;
                // Every daytime uses four cascades with the same splits; only the distance
                // changes.
                value.ShadowCascade4Split = new Vector3(0.07f, 0.2f, 0.47f);
            }
            return setting;
        }
    }
}
