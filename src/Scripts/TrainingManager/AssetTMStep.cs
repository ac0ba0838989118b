/*
 * Spawns each non-AGX asset listed in the exercise's Training Manager data, then configures it
 * once spawning finishes. Loading and network creation both report through callbacks, so
 * OnAssetSpawned runs later, in completion order rather than list order, and the physics-material
 * change after the loop is requested before any of those callbacks may have fired. Each spawned
 * object gets its stored transform and its compiled scripts on its SmartObjects. It also gets its
 * descriptors instantiated for simulation, its enabled state, and setup for indications, cones,
 * ditches or crane cargo.
 */
using System.Collections.Generic;
using MojoSharp.Compilator;
using MojoSharp.IO;
using MojoSharp.SmartObjects;
using Sprache;
using TrainingManager;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class AssetTMStep : BaseTrainingManagerStep
{
    [Inject] private IGameObjectCreationService goCreationService;
    [Inject] private IPhysicEnvironmentService enviroService;

    public override void InitializeInScene(TellaDor.IExerciseConfiguration _exerciseConfiguration)
    {
        CreateAssets(_exerciseConfiguration);
    }

    private void CreateAssets(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        foreach (var asset in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Assets)
        {
            // Assets flagged for AGX physics are skipped entirely; no prefab is loaded for them.
            if (asset.AgxPhysics) continue; //dont load AGX simple shapes

            // The loop variable is captured by both nested callbacks, so each spawned object is
            // paired with its own asset entry.
            goCreationService.GetEntity(asset.Prefab, /* On prefab loaded success */(loadedObject) =>
            {
                goCreationService.NetCreate(
                    loadedObject, /* On spawned success */(spawned) =>
                    {
                        OnAssetSpawned(spawned, asset);
                    }
                );
            });
        }
        
        enviroService.ChangePhysicsMaterialsWhenSceneLoadedFromBundle();
    }

    private void OnAssetSpawned(GameObject spawned, TMAsset asset)
    {
        spawned.name = asset.Name;
        spawned.transform.position = asset.Position;
        spawned.transform.eulerAngles = asset.Angle;
        spawned.transform.localScale = asset.Size;

        spawned.GetComponentInChildren<TMSpecialComponents>().AddComponents();

        SmartObject[] objs = spawned.GetComponentsInChildren<SmartObject>();
        if (objs != null)
        {
            // GetCompiledCode sits inside the inner loop, so each script is read and compiled
            // again for every SmartObject in the hierarchy. Any failure stops attaching that
            // script to the remaining objects, is logged, and is appended to the service's
            // ParsingErrors text; the other scripts still proceed.
            foreach (TMScript script in asset.Scripts)
            {
                try
                {
                    foreach (SmartObject obj in objs)
                    {
                        obj.AddMethod(script.MethodName, GetCompiledCode(script));
                    }
                }
                catch
                {
                    string error = "TM exercise parsing error in script " + script.MethodName + " of asset " + spawned.name +
                                   $".\nScript file name: {script.FileName}";
                    Debug.LogError(error);
                    TmService.ParsingErrors += error + "\n\n";
                }
            }

            // Only the first SmartObject in hierarchy order is registered with the scene service;
            // an asset with none is not registered.
            if (objs.Length > 0)
            {
                TmService.AddSmartObject(objs[0]);
            }
        }
        else
        {
            Debug.LogError("Instantiating a Training Manager Asset without any SmartObject component.");
        }
        // Order matters here: descriptors are instantiated first, then the asset's enabled flag is
        // applied, then special setup runs on the object whatever that flag is.
        InstantiateDescriptors(spawned);
        spawned.SetActive(asset.Enabled);
        CheckSpecialAssets(spawned, asset);
    }

    /// <summary>
    /// At most one kind of setup is applied. The TM_Indication tag wins over a Cone MultiTag, which
    /// wins over an IDitch, which wins over a CraneCargoDescriptor. IDitch and CraneCargoDescriptor
    /// are looked up on the root object only, not its children.
    /// </summary>
    private void CheckSpecialAssets(GameObject spawned, TMAsset asset)
    {
        if (spawned.CompareTag("TM_Indication"))
        {
            InitIndication(spawned, asset);
        }
        else
        {
            MultiTag tagscript = spawned.GetComponentInChildren<MultiTag>();
            if (tagscript != null && tagscript.ContainsTag(Tags.Cone))
            {
                InitCone(spawned, asset);
            }
            else if (spawned.TryGetComponent(out IDitch ditchScript))
            {
                // Ditches are registered with the scene service whatever their visibility; hidden
                // ones are only made invisible.
                TmService.Ditches.Add(ditchScript);
                if (!asset.Visible)
                {
                    ditchScript.ChangeVisibility(false);
                }
            }
            else if (spawned.TryGetComponent(out CraneCargoDescriptor cargoScript))
            {
                if (cargoScript.CargoRigidbody != null)
                {
                    // Clearing isKinematic hands the cargo body over to the physics simulation.
                    cargoScript.CargoRigidbody.isKinematic = false;
                }
            }
        }
    }

    /// <summary>
    /// A GameObject carrying several BaseDescriptor components is instantiated once; for example,
    /// two descriptors on the same child give one Instantiate call, because the list records
    /// objects already handled.
    /// </summary>
    private void InstantiateDescriptors(GameObject go)
    {
        List<GameObject> alreadyInstantiated = new List<GameObject>();

        foreach (var descriptor in go.GetComponentsInChildren<BaseDescriptor>())
        {
            if (!alreadyInstantiated.Contains(descriptor.gameObject))
            {
                CreatorTemplates.Instantiate(descriptor.gameObject, TellaDor.SimulatorModes.Mode.Simulation);
                alreadyInstantiated.Add(descriptor.gameObject);
            }
        }
    }

    /// <summary>
    /// The first BoxCollider in the hierarchy becomes a trigger, and the object oscillates when
    /// Vertical is set. A Color value of 1 turns the root renderer's base and emission colors
    /// white; any other value leaves the material unchanged.
    /// </summary>
    private void InitIndication(GameObject prefab, TMAsset asset)
    {
        prefab.GetComponentInChildren<BoxCollider>().isTrigger = true;
        if (asset.Vertical)
        {
            prefab.AddComponent<OccilatePosition>();
        }

        if (asset.Color == 1)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // color change does not reach other objects sharing the material.
            Material mat = prefab.GetComponent<MeshRenderer>().material;
            mat.SetColor("_Color", Color.white);
            mat.SetColor("_EmissionColor", Color.white);
        }
    }

    /// <summary>
    /// Stores the asset's configured position on the first ConeInteraction in the hierarchy, if one
    /// exists.
    /// </summary>
    private void InitCone(GameObject prefab, TMAsset asset)
    {
        ConeInteraction cone = prefab.GetComponentInChildren<ConeInteraction>();
        if (cone != null)
        {
            cone.OriginalPosition = asset.Position;
        }
    }
}
