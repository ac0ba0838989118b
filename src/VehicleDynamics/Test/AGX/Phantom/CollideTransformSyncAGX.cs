/*
 * Keeps an AGX shape's native geometry in step with edits to its Unity transform. On each
 * LateUpdate where the transform has changed, the local rotation and position are written to the
 * native geometry. If a parent rigid body exists, its mass properties are then regenerated and
 * recorded.
 */
using UnityEngine;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Utils;
using agx;
using agxSDK;
using agxCollide;

[RequireComponent(typeof(AGXUnity.Collide.Shape))]
public class CollideTransformSyncAGX : MonoBehaviour
{
    AGXUnity.Collide.Shape collide;
    AGXUnity.RigidBody rb;

    void Awake()
    {
        this.collide = this.GetComponent<AGXUnity.Collide.Shape>();
        this.rb = this.GetComponentInParent<AGXUnity.RigidBody>(); // for changing mass if exists
    }

    void LateUpdate()
    {
        if (this.transform.hasChanged)
        {
            SyncNative();
            // Clearing the flag after syncing means the next sync happens only after another
            // change.
            this.transform.hasChanged = false;
        }
    }

    private void SyncNative()
    {   
        this.collide.NativeGeometry.setLocalTransform(new AffineMatrix4x4(this.collide.transform.localRotation.ToHandedQuat(), this.collide.transform.localPosition.ToHandedVec3()));

        if (this.rb != null)
        {
            this.rb.Native.updateMassProperties((uint)agx.MassProperties.AutoGenerateFlags.AUTO_GENERATE_ALL);
            this.rb.MassProperties.SetDefaultCalculated(this.rb.Native);
        }
    }
}
