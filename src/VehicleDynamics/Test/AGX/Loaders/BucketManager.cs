using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The load of an AGX dumper's bucket, kept on a grid of cells over the bucket floor (3 x 3 by default): the bucket
/// areas add the particles of material that fall on each cell and take away those that leave the bucket; a cell
/// is full with maxParticlesPerCell particles. Over the network the cells' fillings come as percentages. As a load
/// (ILoad) it gives how full the bucket is and the mass that it carries, each particle weighing particleMass kilograms.
/// </summary>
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
            return capacity > 0 ? Mathf.Clamp01((float)particles / capacity) : 0f;
        }
    }

    private int Capacity => bucketCells != null ? bucketCells.Length * maxParticlesPerCell : 0;

    /// <summary>
    /// Lays the grid of empty cells.
    /// </summary>
    public void InitBucket()
    {
        bucketCells = new BucketCell[Mathf.Max(1, cellsX) * Mathf.Max(1, cellsZ)];
        for (int i = 0; i < bucketCells.Length; i++)
            bucketCells[i] = new BucketCell();
        particles = 0;
        BucketCellsInstantiated = true;
    }

    /// <summary>
    /// The deformable terrain whose particles fall in the bucket, in the simulator's mode: the bucket starts empty.
    /// </summary>
    public void InitializedByService(AGXUnity.Model.DeformableTerrain deformableTerrain, TellaDor.SimulatorModes.Mode simMode)
    {
        InitBucket();
    }

    /// <summary>
    /// The same, the bucket starting as full as the exercise says (a percentage). Whether it is the instructor's copy
    /// or the trainee's own bucket changes nothing of its load.
    /// </summary>
    public void InitializedByService(AGXUnity.Model.DeformableTerrain deformableTerrain, TellaDor.SimulatorModes.Mode simMode,
        float initLoadPercentage, bool isInstructorCopy, bool isUserVehicle)
    {
        InitializedByService(deformableTerrain, simMode);
        if (initLoadPercentage > 0f)
            SetLoadPercentage(initLoadPercentage / 100f, 0);
    }

    /// <summary>
    /// A particle has fallen on the cell (cellX, cellZ) of the grid.
    /// </summary>
    public void AddParticle(int cellX, int cellZ)
    {
        if (!BucketCellsInstantiated)
            InitBucket();
        int x = Mathf.Clamp(cellX, 0, cellsX - 1);
        int z = Mathf.Clamp(cellZ, 0, cellsZ - 1);
        SetCellParticles(bucketCells[z * cellsX + x], bucketCells[z * cellsX + x].particles + 1);
    }

    /// <summary>
    /// A particle has left the bucket: it was on the fullest cell.
    /// </summary>
    public void ParticleLeftTheBucket()
    {
        if (IsEmpty())
            return;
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

    /// <summary>
    /// Sets how full a cell is, in percent (the filling of the same bucket on another machine of the session).
    /// </summary>
    public void UpdateBucketCell(int cellId, float cellFill)
    {
        if (!BucketCellsInstantiated)
            InitBucket();
        if (cellId < 0 || cellId >= bucketCells.Length)
            return;
        SetCellParticles(bucketCells[cellId], Mathf.RoundToInt(Mathf.Clamp(cellFill, 0f, 100f) / 100f * maxParticlesPerCell));
    }

    #region ILoad
    /// <summary>
    /// Fills the bucket evenly to a ratio of its capacity (0 to 1).
    /// </summary>
    public void SetLoadPercentage(float percentage, int currShovelID)
    {
        if (!BucketCellsInstantiated)
            InitBucket();
        int total = Mathf.RoundToInt(Mathf.Clamp01(percentage) * Capacity);
        for (int i = 0; i < bucketCells.Length; i++)
            SetCellParticles(bucketCells[i], total / bucketCells.Length + (i < total % bucketCells.Length ? 1 : 0));
    }

    /// <summary>
    /// Mass of the material in the bucket, in kilograms.
    /// </summary>
    public float GetCurrentLoad()
    {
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
        particles += count - cell.particles;
        cell.particles = count;
        cell.fillingPercent = maxParticlesPerCell > 0 ? 100f * count / maxParticlesPerCell : 0f;
    }
}
