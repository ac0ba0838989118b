/*
 * Spawns physics variants of training-manager assets and prepares them for simulation. For each
 * asset that has AgxPhysics set and whose prefab is a key of the mapping, the mapped entity is
 * loaded, network-created, then named, set active or inactive, and wrapped in an injected
 * SmartAsset registered with TmService. Its rigid body is then placed at the asset's pose, and
 * descriptor objects are instantiated. Rigid bodies that get positioned are kept in a list so
 * FinalizeInScene can deregister them from the optional collisions service. Two helpers build
 * physics box shapes, one from Unity BoxColliders and one from mesh bounds.
 */
using AGXUnity;
using AGXUnity.Utils;
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using System;
using System.Collections.Generic;
using System.Linq;
using TextureArrayInspector;
using UnityEngine;
using Zenject;

public class AGXAssetTMStep : BaseTrainingManagerStep
{
    [Inject]
    private readonly IGameObjectCreationService goCreationService;

    [Inject]
    private DiContainer container;

    /// <summary>
    /// Optional binding, so this may be null; every use goes through the null-conditional operator.
    /// </summary>
    [InjectOptional]
    private readonly IAlgoryxCollisionsService _collisionsService;
    
    /// <summary>
    /// Lookups are exact string matches, including spaces and commas. An asset whose prefab is not
    /// a key here is skipped, even when AgxPhysics is set.
    /// </summary>
    private Dictionary<string, string> tmToAlgoryxMapping = new Dictionary<string, string>
    {
        {"NPC_CAT_982XE2_Prop_PF_TM", "NPC_CAT_982XE2_Prop_PF_AGX_Variant"},
        {"NPC_CAT374_Prop_PF_Variant_TM", "NPC_CAT374_Prop_PF_AGX_Variant"},
        {"NPC_Caterpillar775G_StaticPose_Prop_PF_TM", "NPC_Caterpillar775G_StaticPose_Prop_PF_AGX_Variant"},
        {"NPC_Caterpillar775G_StaticLoadProp_PF Variant_TM", "NPC_Caterpillar775G_StaticLoadProp_PF AGX Variant"},
        {"Chancadora_Prop_PF_Variant_TM", "Chancadora_Prop_PF_AGX_Variant"},
        {"DumperAD63_LoadProp Variant_TM", "DumperAD63_LoadProp AGX Variant"},
        {"NPC_EX3600_Prop_PF_Variant_TM", "NPC_EX3600_Prop_PF_AGX_Variant"},
        {"Truck_PF Variant_TM", "Truck_PF AGX Variant"},
        {"tolvaRamp_PF Variant_TM", "tolvaRamp_PF AGX Variant"},
        {"heightLimitGantry_3,6m_PF_Variant_TM", "heightLimitGantry_3,6m_PF_AGX_Variant"},
        {"heightLimitGantry_6,5m_PF_Variant_TM", "heightLimitGantry_6,5m_PF_AGX_Variant"},
        {"heightLimitGantry_8m_PF_Variant_TM", "heightLimitGantry_8m_PF_AGX_Variant"},
        {"heightLimitGantry_14,5m_PF_Variant_TM", "heightLimitGantry_14,5m_PF_AGX_Variant"},
        {"BigCone_PF", "BigCone_PF_Base_AGX_Variant"},
        {"SMB_Exercise_PF_TM", "SMB_Exercise_PF_AGX_Variant"},
        {"TrenDeMachaqueo_PF_Variant_TM", "TrenDeMachaqueo_PF_AGX_Variant"},
        {"Truck_Small_PF Variant_TM", "Truck_Small_PF AGX Variant"},
        {"tolvaSmall_PF Variant_TM", "tolvaSmall_PF AGX Variant"},
        {"Sig_PriorityOverOnComing_PF_Variant_TM", "Sig_PriorityOverOnComing_PF_AGX_Variant"},
        {"Sig_PriorityOverOnComingRound_PF_Variant_TM", "Sig_PriorityOverOnComingRound_PF_AGX_Variant"},
        {"CAT_993_PF_TM", "CAT_993_PF_AGX_Variant"},
        {"LiebherrR9300_Prop_PF_TM", "LiebherrR9300_Prop_PF_AGX_Variant"},
        {"PipelineBasic_PF_TM", "PipelineBasic_PF Variant_AGX"},
    };

    /// <summary>
    /// Written into the collision group entry of each box that AddAGXComponents creates.
    /// </summary>
    private const string AGXColliderTag = "TMColliderAGX";

    public override void InitializeInScene(IExerciseConfiguration _exerciseConfiguration)
    {
        CreateAssets(_exerciseConfiguration);
    }

    /// <summary>
    /// Filled in PrepareAGXAsset only when a rigid body is found, and emptied and then set to null
    /// in FinalizeInScene.
    /// </summary>
    private List<RigidBody> spawnedMachines = new List<RigidBody>();

    private void CreateAssets(IExerciseConfiguration exerciseConfiguration)
    {
        foreach (TrainingManager.TMAsset asset in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Assets)
        {
            if (asset.AgxPhysics && tmToAlgoryxMapping.ContainsKey(asset.Prefab))
            {
                string agxEntityName = tmToAlgoryxMapping[asset.Prefab];
                // Creation takes two asynchronous steps: load the entity, then network-create it.
                // The foreach variable is scoped to each iteration, so each callback receives its
                // own asset.
                goCreationService.GetEntity(agxEntityName, loadedObject =>
                {
                    goCreationService.NetCreate(loadedObject, spawned =>
                    {
                        OnAGXAssetSpawned(asset, spawned);
                    });
                });
            }
        }
    }

    /// <summary>
    /// SmartAsset creation and script loading run before positioning, so scripts are attached
    /// before the pose is written.
    /// </summary>
    private void OnAGXAssetSpawned(TrainingManager.TMAsset asset, GameObject spawned)
    {
        spawned.name = asset.Name;
        spawned.SetActive(asset.Enabled);
        // The component is added through the DI container, so its injected fields are filled.
        var spawnedSmartObject = container.InstantiateComponent<SmartAsset>(spawned);
        spawnedSmartObject.ParentObject = spawned;
        LoadScripts(spawnedSmartObject, asset.Scripts);
        TmService.AddSmartObject(spawnedSmartObject);
        PrepareAGXAsset(asset, spawned);
        InstantiateDescriptors(spawned);
    }

    private void PrepareAGXAsset(TrainingManager.TMAsset asset, GameObject spawned)
    {
        // Only objects that have a MultiTag get positioned. One without it skips straight to the
        // registration at the end, which then receives a null tag.
        if (spawned.GetComponent<MultiTag>().IsNotNull())
        {
            if (spawned.TryGetComponent(out RigidBody rb))
            {
                // Yields the initialized component, so Native exists before the position and
                // rotation are written to it.
                rb = rb.GetInitialized<RigidBody>();
                // The pose goes to the native body. It is converted with the handed helpers, and
                // the Euler angles are first turned into a quaternion.
                rb.Native.setPosition(asset.Position.ToHandedVec3());
                rb.Native.setRotation(asset.Angle.EulerToQuat().ToHandedQuat());

                // Ditch assets are also recorded in TmService.Ditches and rescaled to asset.Size.
                if (spawned.TryGetComponent(out PipelineDepthController ditch))
                {
                    TmService.Ditches.Add(ditch);
                    spawned.transform.localScale = asset.Size;
                }

                // Only bucket-tagged props get their bucket and particle detector initialized.
                if (spawned.GetComponent<MultiTag>().Tags.Contains(Tags.AGXBucketProp))
                {
                    InitializeLoadableAsset(spawned);
                }

                spawnedMachines.Add(rb);
            }
            else
            {
                Debug.LogError("Could not find AGX.Rigidbody component in TM loadable asset: " + asset.Prefab);
            }
        }
        // Runs whether or not a MultiTag or rigid body was found.
        _collisionsService?.RegisterDynamicRigidBody(spawned.GetComponent<RigidBody>(), spawned.GetComponent<MultiTag>());
    }

    /// <summary>
    /// Either component may be absent from the children, and each is initialized independently.
    /// </summary>
    private void InitializeLoadableAsset(GameObject spawned)
    {
        BucketManager bucketManager = spawned.GetComponentInChildren<BucketManager>();
        AGXParticlesDetector particlesDetector = spawned.GetComponentInChildren<AGXParticlesDetector>();

        bucketManager?.InitBucket();
        particlesDetector?.InitParticlesDetector();
    }

    /// <summary>
    /// Instantiates each GameObject that carries descriptors once, in Simulation mode. The list
    /// removes duplicates, so a child holding two BaseDescriptor components causes one Instantiate
    /// call rather than two.
    /// </summary>
    private void InstantiateDescriptors(GameObject go)
    {
        List<GameObject> instantiated = new List<GameObject>();
        BaseDescriptor[] descriptors = go.GetComponentsInChildren<BaseDescriptor>();
        foreach (var d in descriptors)
        {
            if (!instantiated.Contains(d.gameObject))
            {
                CreatorTemplates.Instantiate(d.gameObject, TellaDor.SimulatorModes.Mode.Simulation);
                instantiated.Add(d.gameObject);
            }
        }
    }

    /// <summary>
    /// Deregisters every rigid body that was positioned, then drops the list.
    /// </summary>
    public override void FinalizeInScene()
    {
        foreach (RigidBody rb in spawnedMachines)
        {
            _collisionsService?.DesregisterDynamicRigidBody(rb);
        }

        spawnedMachines.Clear();
        spawnedMachines = null;
    }

    /// <summary>
    /// Replaces each BoxCollider below the root with a tagged physics Box under a new
    /// "AGXComponents" child. For example, a collider of size (2,4,6) gives HalfExtents (1,2,3).
    /// The collider's own GameObject is deactivated.
    /// </summary>
    private void AddAGXComponents(GameObject go)
    {
        // create a parent GO to store the AGX components
        GameObject parentAGX = new GameObject("AGXComponents");
        parentAGX.transform.SetParent(go.transform, false);

        // find the BoxCollider components
        foreach (BoxCollider collider in go.GetComponentsInChildren<BoxCollider>(true).Where(collider =>
            collider.gameObject != go).ToArray())
        {
            // add an AGX.Collide.Box component to the GO containing the collider
            GameObject gameObj = new GameObject("AGXBox");
            gameObj.transform.SetParent(parentAGX.transform, false);
            collider.gameObject.SetActive(false);
            AGXUnity.Collide.Box box = gameObj.AddComponent<AGXUnity.Collide.Box>();
            box.HalfExtents = collider.size / 2f;
            // The collider's center is converted from local to world space. It is then applied
            // with the world-space setter, so the pose does not depend on the new parent's offset.
            Vector3 center = collider.transform.TransformPoint(collider.center);
            box.transform.SetPositionAndRotation(center, collider.transform.rotation);

            // Tagging collision mask
            CollisionGroups cg = gameObj.AddComponent<AGXUnity.CollisionGroups>();
            CollisionGroupEntry cgEntry = new CollisionGroupEntry();
            cgEntry.Tag = AGXColliderTag;
            cg.Groups.Add(cgEntry);
        }
    }

    /// <summary>
    /// Builds one Box from the bounds of the first MeshFilter's shared mesh, found anywhere under
    /// go. The extents are already half sizes.
    /// </summary>
    private void AddAGXBoxColliderFromMesh(GameObject go)
    {
        // create a parent GO to store the AGX components
        GameObject parentAGX = new GameObject("AGXComponents");
        parentAGX.transform.SetParent(go.transform, false);

        // add an AGX.Collide.Box component from the mesh data
        AGXUnity.Collide.Box box = parentAGX.AddComponent<AGXUnity.Collide.Box>();
        MeshFilter mf = go.GetComponentInChildren<MeshFilter>();
        var m0 = mf.sharedMesh.bounds;
        box.HalfExtents = m0.extents;
        // The bounds center is converted from mesh-local space to world space, and then into go's
        // local space.
        Vector3 c0 = m0.center;
        Vector3 c0T = mf.transform.TransformPoint(c0);
        Vector3 c1 = go.transform.InverseTransformPoint(c0T);
        parentAGX.transform.SetPositionAndRotation(c1, Quaternion.identity);
    }
}
