/*
 * Maps points on the bucket's collision area onto a 3 by 3 grid of cells and passes per-cell
 * particle requests to a BucketManager. The AGX initialization override only records the shape's
 * native geometry UUID. The Initialize(BucketManager) overload stores the manager and the area
 * size, and must run before any grid lookup or particle request.
 */
using UnityEngine;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Utils;
using agx;
using agxSDK;
using agxCollide;

public class BuckektArea : AGXUnity.ScriptComponent
{
    [SerializeField]
    private Transform visual;

    private BucketManager bucketManager;

    private Uuid geometryUUID;

    private bool _initialized = false;

    private float halfScaleX;
    private float halfScaleZ;
    private float areaWidth;
    private float areaDepth;

    private int numOfXGridX = 3;
    private int numOfXGridZ = 3;
    private int cellX;
    private int cellZ;

    #region Virtual Functions

    protected override bool Initialize()
    {
        geometryUUID = this.GetComponent<AGXUnity.Collide.Shape>().GetInitialized<AGXUnity.Collide.Shape>().NativeGeometry.getUuid();
        
        return true;
    }

    #endregion
        
    public void Initialize(BucketManager bucketManager)
    {
        this.bucketManager = bucketManager;

        _initialized = true;
        
        halfScaleX = 0.4f;
        halfScaleZ = 0.4f;

        areaWidth = halfScaleX * 2;
        areaDepth = halfScaleZ * 2;
    }

    /// <summary>
    /// Converts a world point into the visual's local space, shifts it so the area's corner sits at
    /// zero, divides by the 0.267 cell size and clamps to 0..2. Example: local x 0.1 shifts to 0.5,
    /// giving cell 1; local z 0.3 is negated to 0.1, giving cell 0.
    /// </summary>
    private void GetCollisionGrid(float contactX, float contactY, float contactZ, out int cellX, out int cellZ)
    {
        Vector3 localHit = new Vector3(contactX, contactY, contactZ);
        Vector3 newhit = visual.InverseTransformPoint(localHit);

        float differenceX = newhit.x + halfScaleX;
        float newDifferenceZ = -newhit.z + halfScaleZ;

        cellX = Mathf.Clamp((int)(differenceX / (areaWidth / numOfXGridX)), 0, numOfXGridX - 1);
        cellZ = Mathf.Clamp((int)(newDifferenceZ / (areaDepth / numOfXGridZ)), 0, numOfXGridZ - 1);
    }

    public void RequestAddParticle(int cellX, int cellZ)
    {
        bucketManager.AddParticle(cellX, cellZ);
    }
}
