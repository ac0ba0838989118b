/*
 * Builds the infractions prefab and its detectors, then registers a filter for each machine kind
 * that picks which detectors count. When a scene is set up, it installs that prefab and the
 * exercise's props, and it loads an exercise's infraction list and points from XML. Register must
 * run before Install, which loads the prefab by the same name, Prefab, that Register registers it
 * under. Start reads the exercise parameters on its own and leaves the context's exercise
 * infractions and points null when no file is found.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace Host
{
    public static class Infractions
    {
        /// <summary>
        /// The name Register registers the detectors' root under and Install loads it back by,
        /// except in a fork truck exercise.
        /// </summary>
        public const string Prefab = "Infractions";
        /// <summary>
        /// The default XML list, used when the vehicle type is missing or is the dumper's key;
        /// other machines read ExerciseInfractions_&lt;key&gt;.xml from Application.dataPath.
        /// </summary>
        public const string ExerciseFile = "ExerciseInfractions.xml";

        public static void Register(System.Func<string, GameObject> prefab)
        {
            // The root comes from the caller's factory by the prefab's name; the infraction
            // service component sits on the root, and each detector sits below it as its own child
            // object.
            var root = prefab(Prefab);
            root.AddComponent<TellaDor.Services.Infraction.Infractions>();
            // Each detector gets its id and category here; the filters registered below then
            // choose, per machine key, which of these ids apply.
            Detector<DrivingWithHandbrakeInfraction>(root, InfractionId.DrivingWithHandbrake, Category.Security);
            Detector<DrivingWithRaisedBoxInfraction>(root, InfractionId.DrivingWithRaisedBox, Category.Security);
            Detector<AccelerateInNeutralGearInfraction>(root, InfractionId.AccelerateInNeutralGear, Category.Efficiency);
            Detector<DirectionChangeWithElevatedForks>(root, InfractionId.DirectionChangeWithElevatedForks, Category.Security);
            Detector<SettedSpeedLimitInfraction>(root, InfractionId.SettedSpeedLimit, Category.Security);
            Detector<DrivingWithArmOrBoomDeployedAGXInfraction>(root, InfractionId.DrivingWithArmOrBoomDeployedAGX, Category.Security);
            Detector<DrivingWithShovelRaisedAGXInfraction>(root, InfractionId.DrivingWithShovelRaisedAGX, Category.Security);
            Detector<DrivingWithLifterRaisedInfraction>(root, InfractionId.DrivingWithLifterRaised, Category.Security);
            Detector<NoLightsWhileDrivingInfraction>(root, InfractionId.NoLightsWhileDriving, Category.Security);
            Detector<KickstandInfracction>(root, InfractionId.Kickstand, Category.Security);
            // This id comes from Vehicles rather than InfractionId, like the dumper's and
            // forklift's extra lists that are concatenated below.
            Detector<DrivingWithBucketRaisedInfraction>(root, Vehicles.DrivingWithBucketRaised, Category.Security);
            Vehicles.GraderDetectors(root);
            Vehicles.DumperDetectors(root);
            Vehicles.ForkliftDetectors(root);
            Contacts.Detector(root);
            Contacts.GateDetector(root);
            Contacts.ForbiddenDetector(root);
            Contacts.VppDetector(root);
            // Registered only after every detector is a child, so the prefab holds them all; the
            // fork truck then builds its own prefab through the same factory.
            Resources.Register(Prefab, root);
            Vehicles.ForkTruckInfractions(prefab);

            // The driver's controls that the detectors read on the machines
            foreach (var machine in new[] { Vehicles.Machine, Vehicles.Forklift })
                Resources.Load<GameObject>("Vehicles/" + machine + "/Physics").AddComponent<VehicleInput>();

            // Dumper filter: the six ids listed here, followed by Vehicles.DumperInfractions; its
            // SettedSpeedLimit reads the limit set on the next line.
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Machine, Filter(new[] { InfractionId.DrivingWithHandbrake, InfractionId.DrivingWithRaisedBox, InfractionId.AccelerateInNeutralGear, InfractionId.SettedSpeedLimit, InfractionId.CollisionWithConeAGX, InfractionId.ForbiddenEntry }.Concat(Vehicles.DumperInfractions).ToArray()));
            SpeedLimit(Vehicles.Machine, MachineSpeedLimit);
            // The Vehicle Physics Pro vehicles' speed limits (km/h)
            SpeedLimit(Vehicles.Truck, 80);
            SpeedLimit(Vehicles.CraneTruck, 80);
            SpeedLimit(Vehicles.Backhoe, 40);
            SpeedLimit(Vehicles.Bulldozer, 15);
            // Forklift filter, built the same way: four ids, then Vehicles.ForkliftInfractions.
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Forklift, Filter(new[] { InfractionId.DirectionChangeWithElevatedForks, InfractionId.DrivingWithLifterRaised, InfractionId.DamagedLoad, InfractionId.ForbiddenContact }.Concat(Vehicles.ForkliftInfractions).ToArray()));
            // The AGX machines' filters: without one the service enables every detector, also those of other machines
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Excavator, Filter(InfractionId.DrivingWithArmOrBoomDeployedAGX));
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.WheelLoader, Filter(InfractionId.DrivingWithShovelRaisedAGX));
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.SkidSteer, Filter(InfractionId.DrivingWithShovelRaisedAGX));
            // The dozer counts only the speed limit, at DozerSpeedLimit (5 km/h), while the
            // bulldozer below keeps 15 km/h; they are separate keys with separate filters.
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Dozer, Filter(InfractionId.SettedSpeedLimit));
            SpeedLimit(Vehicles.Dozer, DozerSpeedLimit);
            // The Vehicle Physics Pro vehicles' filters: their speed limit (set above), and the road's lights for the
            // vehicles that drive on roads (the trucks and the backhoe loader)
            foreach (var vehicle in new[] { Vehicles.Truck, Vehicles.CraneTruck })
                Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + vehicle, Filter(InfractionId.SettedSpeedLimit, InfractionId.NoLightsWhileDriving, InfractionId.Collision));
            // the backhoe loader also drives with its rotary beacon on
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Backhoe, Filter(InfractionId.SettedSpeedLimit, InfractionId.NoLightsWhileDriving, InfractionId.Collision, InfractionId.RotaryLights));
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Bulldozer, Filter(InfractionId.SettedSpeedLimit));
            // The mining truck drives in the mine: its speed limit
            SpeedLimit(Vehicles.MiningTruck, 40);
            // Unlike the road vehicles, the mining truck checks its lights while the engine is on
            // rather than while driving.
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.MiningTruck, Filter(InfractionId.SettedSpeedLimit, InfractionId.NoLightsWhileEngineOn));
            // The motorcycle: the engine started with the kickstand down
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Motorcycle, Filter(InfractionId.Kickstand,
                InfractionId.EngineStartWithActivatedTransmission, InfractionId.FreeAcceleration, InfractionId.NeutralGearDriving));
        }

        // inactive: off until the infraction service starts it (its Update reads what its Init makes)
        internal static T Detector<T>(GameObject root, InfractionId id, Category category, bool inactive = false) where T : InfractionMonobehaviour
        {
            // Named after the detector type and parented with worldPositionStays false, so it sits
            // at the root's local origin.
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(root.transform, false);
            var detector = go.AddComponent<T>();
            // Set by field name through Vehicles.SetField, before the object's active state is
            // chosen.
            Vehicles.SetField(detector, "id", id);
            Vehicles.SetField(detector, "category", category);
            // With the default inactive = false the detector stays active; true leaves it off in
            // the prefab.
            go.SetActive(!inactive);
            return detector;
        }

        /// <summary>
        /// The dumper's speed limit in km/h, which Register writes into its user vehicle settings.
        /// </summary>
        public const int MachineSpeedLimit = 12;

        public const int DozerSpeedLimit = 5;

        /// <summary>
        /// Writes the limit straight into the vehicle database's user data: it reads the service's
        /// private dataModelManager field by reflection and sets SpeedLimit on the user vehicle
        /// whose key equals machine. For example, SpeedLimit(Vehicles.Truck, 80) sets the truck's
        /// limit to 80 km/h.
        /// </summary>
        static void SpeedLimit(string machine, int kmPerHour)
        {
            var service = Resources.Load<GameObject>("VehicleDatabase").GetComponent<VehicleDatabaseService>();
            var data = (DataModelManager)typeof(VehicleDatabaseService).GetField("dataModelManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            data.userData.userVehicles.Find(v => v.key == machine).motorVehicle.SerializedSettings.SpeedLimit = kmPerHour;
        }

        internal static InfractionFilter Filter(params InfractionId[] ids)
        {
            // Filters are built in memory as ScriptableObject instances and then registered; the
            // ids are copied into a new list, so the caller's array is not shared, and a call with
            // no ids gives an empty list.
            var filter = ScriptableObject.CreateInstance<InfractionFilter>();
            filter.ApplicableInfractions = new List<InfractionId>(ids);
            return filter;
        }

        public static void Install(GameObject go, SceneContext context)
        {
            // Added to the scene context's installers, so Zenject runs it with the scene's other
            // installers.
            var installer = go.AddComponent<InfractionInstaller>();
            // The exercise parameters come from the project-level container, not the scene's.
            var exercise = Boot.Project.Resolve<IContextService>().OriginalExerciseParameteres;
            // A fork truck exercise loads the fork truck's own prefab; any other or missing
            // VEHICLE_TYPE loads the one Register built.
            installer.infractions = Resources.Load<GameObject>(exercise.TryGetValue("VEHICLE_TYPE", out var vehicle) && vehicle == Vehicles.ForkTruck ? Vehicles.ForkTruckInfractionsPrefab : Prefab);
            context.Installers.Add(installer);
            new GameObject("InfractionLog").AddComponent<Log>();
            // number stays null when EXERCISE_ID is absent, so none of the exercise checks below
            // match.
            exercise.TryGetValue("EXERCISE_ID", out var number);
            // machine is assigned here even when the key is missing, in which case it is null, and
            // the checks below reuse it; the dumper's exercise "2" gets a ramp.
            if (exercise.TryGetValue("VEHICLE_TYPE", out var machine) && machine == Vehicles.Machine && number == "2")
                new GameObject("Ramp").AddComponent<Vehicles.Ramp>();
            // the dumper's exercise with a cone in its way
            if (machine == Vehicles.Machine && number == Contacts.ConeExercise)
            {
                Contacts.Cone("Cone", Contacts.ConePlace, Tags.Cone, Tags.ConeAGXCollision);
                new GameObject("Mud").AddComponent<Contacts.Mud>();
            }
            // the dumper's exercise with the mine's gate in its way
            if (machine == Vehicles.Machine && number == Contacts.GateExercise)
            {
                // Two gates, one at the outside place and one at the inside place, each with its
                // own tag.
                Contacts.Gate(Contacts.GateOutside, Tags.GateOutside);
                Contacts.Gate(Contacts.GateInside, Tags.GateInside);
            }
        }

        public static void Start(IContextService context, Dictionary<string, string> parameters)
        {
            // A missing VEHICLE_TYPE leaves machine null, which falls back to ExerciseFile just as
            // the dumper does.
            parameters.TryGetValue("VEHICLE_TYPE", out string machine);
            string path = Path.Combine(Application.dataPath, machine == null || machine == Vehicles.Machine ? ExerciseFile : "ExerciseInfractions_" + machine + ".xml");
            // An exercise of its own list: the machine's and the exercise's numbers
            parameters.TryGetValue("EXERCISE_ID", out string number);
            // A per-exercise file, ExerciseInfractions_<key>_<number>.xml, is used instead of the
            // machine's file whenever it exists.
            if (File.Exists(Path.Combine(Application.dataPath, "ExerciseInfractions_" + machine + "_" + number + ".xml")))
                path = Path.Combine(Application.dataPath, "ExerciseInfractions_" + machine + "_" + number + ".xml");
            // The chosen path goes through DeformableSurface.ExerciseInfractions, and its result
            // is the path used.
            path = DeformableSurface.ExerciseInfractions(path);
            // Cleared before the file check, so a missing file leaves no list or points from an
            // earlier exercise.
            context.ExerciseInfractions = null;
            context.ExercisePoints = null;
            if (!File.Exists(path))
                return;
            ExerciseInfractions exercise;
            // The stream is closed once deserializing ends; a malformed file throws here, after
            // the context has already been cleared.
            using (var stream = File.OpenRead(path))
                exercise = (ExerciseInfractions)new XmlSerializer(typeof(ExerciseInfractions)).Deserialize(stream);
            context.ExerciseInfractions = exercise.Infractions;
            // The points are kept as the strings read from the XML.
            context.ExercisePoints = new ExercisePoints { SecurityPoints = exercise.SecurityPoints, EfficiencyPoints = exercise.EfficiencyPoints };
        }

        /// <summary>
        /// The XML root element is ExerciseInfractions, taken from the class name; the INFRACTION
        /// elements repeat directly under it, with no wrapper element.
        /// </summary>
        public class ExerciseInfractions
        {
            [XmlElement("SECURITY_POINTS")] public string SecurityPoints { get; set; }
            [XmlElement("EFFICIENCY_POINTS")] public string EfficiencyPoints { get; set; }
            [XmlElement("INFRACTION")] public InfractionData[] Infractions { get; set; }
        }

        /// <summary>
        /// Writes each infraction and each points update to the Unity log.
        /// </summary>
        public class Log : MonoBehaviour
        {
            IInfractionService service;

            /// <summary>
            /// Zenject injection point that stores the service Start subscribes to.
            /// </summary>
            [Inject]
            void Construct(IInfractionService service)
            {
                this.service = service;
            }

            void Start()
            {
                // The service of a mode that scores none (DummyInfractionService) has no points to follow
                if (service is DummyInfractionService)
                    return;
                // The invariant culture keeps the decimal point fixed, and F1 rounds the time, so
                // 12.34 s prints as 12.3 s; the id prints by name and then by its number.
                service.SubscribeAnyInfraction(data => Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Infraction {0} ({1}, {2}): \"{3}\" at {4:F1} s, {5} points", data.Id, (int)data.Id, data.Category, data.LocutionKey, data.Time, data.Points)));
                // Points print as the current value over the service's maximum, for each category.
                service.SubscribeInfractionPoints(points => Debug.Log(string.Format(
                    "Infraction points: security {0}/{1}, efficiency {2}/{3}", points.CurrentSecurityPoints, service.SecurityMaxPoints, points.CurrentEfficiencyPoints, service.EfficiencyMaxPoints)));
            }
        }
    }
}
