// Stand-in for Vegetation Studio Pro: the vegetation systems of the scene with their settings (distances, densities,
// snow), cells and baked storage, and the cameras and sun that the manager renders the vegetation for, as values that
// the project's vegetation service sets; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies.VegetationStudio
{
    public class VegetationStudioManager : MonoBehaviour
    {
        public static VegetationStudioManager Instance;

        public List<AwesomeTechnologies.VegetationSystem.VegetationSystemPro> VegetationSystemList = new List<AwesomeTechnologies.VegetationSystem.VegetationSystemPro>();

        public static Light SunDirectionalLight { get; private set; }
        public static readonly List<Camera> Cameras = new List<Camera>();

        void Awake()
        {
            Instance = this;
        }

        public static void SetSunDirectionalLight(Light light) => SunDirectionalLight = light;

        /// <summary>
        /// The three flags are ignored and the camera is kept once in the list; Vegetation Studio
        /// Pro uses them to set how its vegetation is rendered for that camera.
        /// </summary>
        public static void AddCamera(Camera camera, bool noFrustumCulling, bool renderDirectToCamera, bool renderBillboardsOnly)
        {
            if (!Cameras.Contains(camera)) Cameras.Add(camera);
        }

        public static void RemoveCamera(Camera camera) => Cameras.Remove(camera);
    }
}

namespace AwesomeTechnologies.VegetationSystem
{
    public class VegetationCell
    {
        public bool Spawned;
    }

    [Serializable]
    public class EnvironmentSettings
    {
        [Range(0, 1)] public float SnowAmount;
    }

    [Serializable]
    public class VegetationSettings
    {
        public float PlantDistance = 200f;
        public float AdditionalTreeMeshDistance = 300f;
        public float AdditionalBillboardDistance = 1000f;
        public float TreeDensity = 1f;
        public float PlantDensity = 1f;
        public float GrassDensity = 1f;
    }

    public class VegetationSystemPro : MonoBehaviour
    {
        public AwesomeTechnologies.Vegetation.PersistentStorage.PersistentVegetationStorage PersistentVegetationStorage;
        public WindZone SelectedWindZone;
        public List<VegetationCell> VegetationCellList = new List<VegetationCell>();
        public EnvironmentSettings EnvironmentSettings = new EnvironmentSettings();
        public VegetationSettings VegetationSettings = new VegetationSettings();

        public int MaterialsRefreshed { get; private set; }

        /// <summary>
        /// Only marks the cell; nothing is spawned, unlike Vegetation Studio Pro, which places the
        /// cell's vegetation instances.
        /// </summary>
        public void SpawnVegetationCell(VegetationCell cell) => cell.Spawned = true;

        public void RefreshMaterials() => MaterialsRefreshed++;
    }
}

namespace AwesomeTechnologies.Vegetation.PersistentStorage
{
    public class PersistentVegetationStoragePackage : ScriptableObject
    {
    }

    public class PersistentVegetationStorage : MonoBehaviour
    {
        public PersistentVegetationStoragePackage PersistentVegetationStoragePackage;

        public void SetPersistentVegetationStoragePackage(PersistentVegetationStoragePackage package) => PersistentVegetationStoragePackage = package;
    }
}
