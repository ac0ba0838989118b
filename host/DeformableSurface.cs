using System.Collections.Generic;
using System.Linq;
using AGXUnity.Model;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Host
{
    /// <summary>
    /// The deformable terrain of a product that has one (Product_Has_DeformableSurface), as its assets would hold it,
    /// built in code: the AGX deformable terrain service's prefab (DeformableTerrainAGXService with the scenery's cargo
    /// manager, SceneryCargoManager), the excavator's shovel (ShovelDescriptor: its bucket's DeformableTerrainShovel),
    /// and in the scene the AGX deformable terrain. An exercise file may hold the product's parameters
    /// (&lt;parameter key="Product_..." value="..."/&gt;, as Configuration.xml): its exercise runs with them.
    /// </summary>
    public static class DeformableSurface
    {
        public const string Flag = "Product_Has_DeformableSurface";
        static readonly string[] ProductKeys = { Flag };
        static Dictionary<string, string> defaults;
        static GameObject servicePrefab;

        /// <summary>The exercise's product parameters (taken out of its parameters) go to the configuration; those that
        /// it does not give are the configuration file's.</summary>
        public static void Configure(Dictionary<string, string> exercise)
        {
            var configuration = Boot.Project.Resolve<IConfiguration>();
            defaults ??= ProductKeys.ToDictionary(k => k, k => configuration.GetValue(k));
            var changed = new Dictionary<string, Param>();
            foreach (var key in ProductKeys)
            {
                string value = exercise.TryGetValue(key, out var given) ? given : defaults[key];
                exercise.Remove(key);
                if (configuration.GetValue(key) != value)
                    changed[key] = new Param(key, value, Param.ParamAccesibleType.PUBLIC);
            }
            if (changed.Count > 0)
                configuration.LoadConfigurationParams(changed);
        }

        /// <summary>Whether the product of this run has a deformable surface.</summary>
        public static bool On => SMKMonoInstaller.Configuration.TryGetValue(Flag, out bool on) && on;

        public static void Register(System.Func<string, GameObject> prefab)
        {
            servicePrefab = prefab("DeformableTerrainService");
            servicePrefab.AddComponent<SceneryCargoManager>();
            servicePrefab.AddComponent<DeformableTerrainAGXService>();
            Resources.Register(servicePrefab.name, servicePrefab);
            // The excavator's shovel: its bucket (ToolCargo) digs the terrain with its AGX shovel
            var bucket = Resources.Load<GameObject>("Vehicles/" + Vehicles.Excavator + "/Physics").transform.Find("FakeVehicle/Chassis/Bucket").gameObject;
            var sand = new GameObject("SandAmount");
            sand.transform.SetParent(bucket.transform, false);
            bucket.AddComponent<ShovelDescriptor>().shovels = new[]
            {
                new ShovelParameters { deformableTerrainShovel = bucket.AddComponent<DeformableTerrainShovel>(), SandAmountGO = sand, sandMounds = new GameObject[0] }
            };
        }

        /// <summary>The scene's part: the scenery installer's prefab of the service and, with a deformable surface, the
        /// scenery's deformable terrain.</summary>
        public static void Install(GameObject go)
        {
            go.GetComponent<SceneryInstaller>().deformableTerrainServicePrefab = servicePrefab;
            if (!On)
                return;
            // The quarry's ground ahead of the machine's start: 60 m by 60 m of soil
            new GameObject("DeformableTerrain").AddComponent<DeformableTerrain>();
        }
    }
}
