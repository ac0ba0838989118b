/*
 * Part of BucketBase that runs when AGX initializes the component: it records the shape's native
 * geometry UUID and hooks this.Post into the simulation's post-step-forward callbacks, so Post
 * runs after each step forward.
 */
using UnityEngine;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Utils;
using agx;
using agxSDK;
using agxCollide;

public partial class BucketBase : AGXUnity.ScriptComponent
{
    private Uuid geometryUUID;

    [SerializeField]
    private BucketManager bucketManager;


    #region Virtual Functions

    protected override bool Initialize()
    {
        geometryUUID = this.GetComponent<AGXUnity.Collide.Shape>().GetInitialized<AGXUnity.Collide.Shape>().NativeGeometry.getUuid();
        AGXUnity.Simulation.Instance.StepCallbacks.PostStepForward += this.Post;

        print("BucketBase initialized");

        return true;
    }

    #endregion
}
