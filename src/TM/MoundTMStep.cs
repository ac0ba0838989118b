/*
 * Spawns a deformable mound entity for each training-manager asset whose prefab is
 * "DeformableMound_Small_TM". After network creation, each mound is named and positioned, given
 * its own copy of the small mound TerrainData, and its deformable terrain and terrain collider
 * objects are activated.
 */
using TellaDor;
using TellaDor.Services;
using System.Linq;
using UnityEngine;
using Zenject;

public class MoundTMStep : BaseTrainingManagerStep
{
    [Inject]
    private readonly IGameObjectCreationService goCreationService;

    public override void InitializeInScene(IExerciseConfiguration _exerciseConfiguration)
    {
        CreateAssets(_exerciseConfiguration);
    }

    private void CreateAssets(IExerciseConfiguration exerciseConfiguration)
    {
        using (var iterator = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Assets.Where(i => i.Prefab == "DeformableMound_Small_TM").GetEnumerator())
        {
            while (iterator.MoveNext())
            {
                // Declared inside the loop, so each pair of creation callbacks captures its own
                // asset.
                TrainingManager.TMAsset asset = iterator.Current;
                goCreationService.GetEntity("DeformableMound_Small_AGX", loadedObject =>
                {
                    goCreationService.NetCreate(loadedObject, spawned =>
                    {
                        OnAssetSpawned(spawned, asset);
                    });
                });
            }
        }
    }

    private void OnAssetSpawned(GameObject spawned, TrainingManager.TMAsset asset)
    {
        // Each spawned mound gets a separate copy, so the shared TerrainData asset is not assigned
        // directly.
        TerrainData terrainData = Object.Instantiate(TmService.Prefabs.SmallMoundTerrainData);

        spawned.name = asset.Name;
        spawned.transform.position = asset.Position;
        // Passing true finds these components even when their objects start inactive.
        spawned.GetComponentInChildren<Terrain>(true).terrainData = terrainData;
        spawned.GetComponentInChildren<AGXUnity.Model.DeformableTerrain>(true).gameObject.SetActive(true);
        spawned.GetComponentInChildren<TerrainCollider>(true).gameObject.SetActive(true);
    }
}
