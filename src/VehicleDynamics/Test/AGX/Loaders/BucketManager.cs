/*
 * Tracks bucket load as particles on a cellsX by cellsZ grid, with each cell capped at
 * maxParticlesPerCell. The load is reported as mass, as a 0 to 1 fraction and as per-cell fill.
 * Every change goes through SetCellParticles, which keeps the running total equal to the sum of
 * the cells. Methods that add load build the grid first if InitBucket has not run.
 */
using UnityEngine;
using VehicleDynamics;

public class BucketManager : MonoBehaviour, ILoad
{
    [SerializeField] private int cellsX = 3;
    [SerializeField] private int cellsZ = 3;
    [SerializeField] private int maxParticlesPerCell = 50;
    [Tooltip("Kilograms of material of each particle")]
    [SerializeField] private float particleMass = 100f;
    [SerializeField] private float optimalLoadInKg = 40000f;

    public BucketCell[] bucketCells;

    private int particles;

    public bool BucketCellsInstantiated { get; private set; }

    public float LoadValueNormalized
    {
        get
        {
            int capacity = Capacity;
            // With the defaults, capacity is 9 cells × 50 = 450, so 225 particles give 0.5; a grid
            // that has not been built gives 0.
            return capacity > 0 ? Mathf.Clamp01((float)particles / capacity) : 0f;
        }
    }

    private int Capacity => bucketCells != null ? bucketCells.Length * maxParticlesPerCell : 0;

    public void InitBucket()
    {
        // Max(1, ...) keeps at least one cell even when a size is zero or negative.
        bucketCells = new BucketCell[Mathf.Max(1, cellsX) * Mathf.Max(1, cellsZ)];
        for (int i = 0; i < bucketCells.Length; i++)
            bucketCells[i] = new BucketCell();
        particles = 0;
        BucketCellsInstantiated = true;
    }

    public void InitializedByService(AGXUnity.Model.DeformableTerrain deformableTerrain, TellaDor.SimulatorModes.Mode simMode)
    {
        InitBucket();
    }

    public void InitializedByService(AGXUnity.Model.DeformableTerrain deformableTerrain, TellaDor.SimulatorModes.Mode simMode,
        float initLoadPercentage, bool isInstructorCopy, bool isUserVehicle)
    {
        InitializedByService(deformableTerrain, simMode);
        // This overload takes 0 to 100, so 50 becomes half of capacity.
        if (initLoadPercentage > 0f)
            SetLoadPercentage(initLoadPercentage / 100f, 0);
    }

    public void AddParticle(int cellX, int cellZ)
    {
        if (!BucketCellsInstantiated)
            InitBucket();
        // Out-of-range coordinates clamp to the edge, so (5, -1) on a 3×3 grid adds to index 2; a
        // full cell ignores the particle.
        int x = Mathf.Clamp(cellX, 0, cellsX - 1);
        int z = Mathf.Clamp(cellZ, 0, cellsZ - 1);
        SetCellParticles(bucketCells[z * cellsX + x], bucketCells[z * cellsX + x].particles + 1);
    }

    public void ParticleLeftTheBucket()
    {
        if (IsEmpty())
            return;
        // Removes from the fullest cell; on a tie, the earliest cell is chosen because the
        // comparison is strict.
        BucketCell fullest = bucketCells[0];
        foreach (var cell in bucketCells)
            if (cell.particles > fullest.particles)
                fullest = cell;
        SetCellParticles(fullest, fullest.particles - 1);
    }

    public bool IsEmpty()
    {
        return particles <= 0;
    }

    public void UpdateBucketCell(int cellId, float cellFill)
    {
        if (!BucketCellsInstantiated)
            InitBucket();
        if (cellId < 0 || cellId >= bucketCells.Length)
            return;
        // Percent maps to particles, so 30 on a 50-particle cell gives 15; ids outside the array
        // are ignored.
        SetCellParticles(bucketCells[cellId], Mathf.RoundToInt(Mathf.Clamp(cellFill, 0f, 100f) / 100f * maxParticlesPerCell));
    }

    #region ILoad
    public void SetLoadPercentage(float percentage, int currShovelID)
    {
        if (!BucketCellsInstantiated)
            InitBucket();
        // The remainder goes one each to the first cells: a total of 47 over 9 cells gives 6 to
        // the first two cells and 5 to the rest.
        int total = Mathf.RoundToInt(Mathf.Clamp01(percentage) * Capacity);
        for (int i = 0; i < bucketCells.Length; i++)
            SetCellParticles(bucketCells[i], total / bucketCells.Length + (i < total % bucketCells.Length ? 1 : 0));
    }

    public float GetCurrentLoad()
    {
        // With the 100 kg default, 225 particles weigh 22500 kg.
        return particles * particleMass;
    }

    public float GetOptimalLoadInTons()
    {
        return optimalLoadInKg / 1000f;
    }

    public int GetParamID()
    {
        return 0;
    }
    #endregion

    private void SetCellParticles(BucketCell cell, int count)
    {
        count = Mathf.Clamp(count, 0, maxParticlesPerCell);
        // Adding the difference keeps the total right: a cell at 10 that is set to 60 is clamped
        // to 50 and adds 40.
        particles += count - cell.particles;
        cell.particles = count;
        cell.fillingPercent = maxParticlesPerCell > 0 ? 100f * count / maxParticlesPerCell : 0f;
    }
}
