// Stands in for AGX Dynamics (agxTerrain): terrain holding its shovels and settings; without contacts a shovel digs and carries no soil.
using System.Collections.Generic;

namespace agxTerrain
{
    public class Terrain
    {
        internal readonly List<Shovel> shovels = new List<Shovel>();
        internal readonly TerrainProperties properties = new TerrainProperties();
        readonly TerrainMaterial material = new TerrainMaterial();
        internal double compaction = 1;

        public TerrainMaterial getTerrainMaterial() => material;
        /// <summary>
        /// Only stores the value; AGX sets the compaction of the terrain's soil with it.
        /// </summary>
        public void setCompaction(double value) => compaction = value;
        public void clearAllSoilParticles() { foreach (var s in shovels) s.soilMass = 0; }
        public bool isDigging(Shovel shovel) => shovels.Contains(shovel) && shovel.soilMass > 0;
        public TerrainToolCollection getToolCollection(Shovel shovel) =>
            shovels.Contains(shovel) ? new TerrainToolCollection(shovel) : null;
    }

    public class TerrainProperties
    {
        internal double soilParticleSizeScaling = 1;
        internal bool createParticles = true;
        public void setSoilParticleSizeScaling(double value) => soilParticleSizeScaling = value;
        public void setCreateParticles(bool value) => createParticles = value;
    }

    public class TerrainMaterial
    {
        readonly TerrainBulkProperties bulk = new TerrainBulkProperties();
        public TerrainBulkProperties getBulkProperties() => bulk;
    }

    public class TerrainBulkProperties
    {
        internal double deltaReposeAngle;
        public void setDeltaReposeAngle(double radians) => deltaReposeAngle = radians;
    }

    public class Shovel
    {
        internal double soilMass;
        internal double deadLoadFraction;
        /// <summary>
        /// Returns the stored fraction, unlike AGX, which measures how much of the shovel's inner
        /// volume the dead load fills.
        /// </summary>
        public double getDeadLoadFraction() => deadLoadFraction;
    }

    public class TerrainToolCollection
    {
        readonly Shovel shovel;
        internal TerrainToolCollection(Shovel shovel) { this.shovel = shovel; }
        public SoilParticleAggregate getSoilParticleAggregate() => new SoilParticleAggregate(shovel.soilMass);
    }

    public class SoilParticleAggregate
    {
        readonly double mass;
        internal SoilParticleAggregate(double mass) { this.mass = mass; }
        public double getRigidBodyMassSum() => mass;
    }
}
