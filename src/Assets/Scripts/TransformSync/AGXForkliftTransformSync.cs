/*
 * Specializes TransformSync for forklifts that carry an AGXFrontForkPartsDescriptor by registering
 * the chassis, columns and fork nails as networked children. SendTransforms streams each synced
 * transform, with index 0 in world space and the rest relative to this object. It sends one
 * command per live transform and then a finish command carrying the timestamp.
 */
using AGXUnity.Utils;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics.Descriptors.Algoryx;

public class AGXForkliftTransformSync : TransformSync {

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(GetComponent<AGXFrontForkPartsDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        base.AddBehaviourToGameObject();

        AGXFrontForkPartsDescriptor partsDescriptor = GetComponent<AGXFrontForkPartsDescriptor>();
        NetGameObjectUtils.AddNetChild(gameObject, partsDescriptor.Back, true);
        NetGameObjectUtils.AddNetChild(gameObject, partsDescriptor.Chasis, true);
        NetGameObjectUtils.AddNetChild(gameObject, partsDescriptor.ExtColumn, true);
        NetGameObjectUtils.AddNetChild(gameObject, partsDescriptor.IntColumn, true);
        NetGameObjectUtils.AddNetChild(gameObject, partsDescriptor.MidColumn, true);

        NetGameObjectUtils.AddNetChild(gameObject, partsDescriptor.LeftForkNail, true);
        NetGameObjectUtils.AddNetChild(gameObject, partsDescriptor.RightForkNail, true);
    }

    Vector3 SelectPosition(int i, SyncableTransfrom syncableTransfrom)
    {
        // Only index 0 is sent in world coordinates; every other transform is converted into this
        // object's local space.
        if (i == 0)
        {
            return syncableTransfrom.transform.position;
        }
        else
        {
            return transform.InverseTransformPoint(syncableTransfrom.transform.position);
        }
    }

    Quaternion SelectRotation(int i, SyncableTransfrom syncableTransfrom)
    {
        if (i == 0)
        {
            return syncableTransfrom.transform.rotation;
        }
        else
        {
            // Multiplying by the inverse of this object's rotation turns the child's world
            // rotation into one relative to this object.
            return Quaternion.Inverse(transform.rotation) * syncableTransfrom.transform.rotation;
        }
    }

    public override void SendTransforms(float timeStamp, bool spawn = false)
    {
        for (int i = 0; i < transformsToSync.Count; i++)
        {
            // Destroyed transforms are skipped without shifting the indices of the others.
            if (ObjectUtil.IsNotNull(transformsToSync[i].transform))
            {
                CallCmdSendTransform(i, SelectPosition(i, transformsToSync[i]), SelectRotation(i, transformsToSync[i]));
            }
        }

        CallCmdFinishStream(timeStamp, spawn);
    }

    protected override void DefaultConfiguration()
    {
        // Removes this component at once; the second argument also allows destroying it when it is
        // part of an asset.
        DestroyImmediate(this, true);
    }
}
