/*
 * Measures the soil mass a shovel carries across a set of deformable terrains and keeps a running
 * average of that load. InitializedByService supplies the terrains and caches the shovel's native
 * object. After that, each OnUpdate adds up the soil-particle aggregate mass of every terrain the
 * shovel is digging into and stores it as the current total. When that total is positive, it is
 * also folded into the average.
 */
using System.Collections.Generic;
using AGXUnity;
using AGXUnity.Model;

using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class BladeMassDetector : BaseVehicleComponent {
        
        [SerializeField] private DeformableTerrainShovel shovel;

        private List<DeformableTerrain> terrains;
        private agxTerrain.Shovel shovelNative;
        private agxTerrain.TerrainToolCollection terrainToolCollection;

        private float _totalMass;

        private int _bladeLoadCount;
        private float _bladeLoadTotal;
        private float _bladeLoadAverage;

        private bool initialized;


        public override void OnUpdate() {
            // Until InitializedByService has run, updates are skipped and both getters return 0.
            if (!this.initialized)
                return;
            
            this._totalMass = this.CalculateTotalMass();
            // Frames with no load are left out of the average, so masses of 0, 200 and 400 over
            // three frames average to 300, not 200.
            if (this._totalMass > 0) {
                this._bladeLoadTotal += this._totalMass;
                this._bladeLoadCount++;
                this._bladeLoadAverage = this._bladeLoadTotal / this._bladeLoadCount;
            }
        }

        public void InitializedByService(List<DeformableTerrain> deformableTerrains) {
            this.terrains = deformableTerrains;
            this.shovelNative = this.shovel.Native;
            this.initialized = true;
        }

        public float GetTotalMass() {
            return this._totalMass;
        }

        public float GetAVGBladeLoad() {
            return this._bladeLoadAverage;
        }
        
        private float CalculateTotalMass() {
            float totalMass = 0f;
            for (int i = 0; i < this.terrains.Count; i++) {
                DeformableTerrain terrain = this.terrains[i];
                // Terrains the shovel is not digging into add nothing. When the shovel digs into
                // several terrains at once, their aggregate masses add up.
                if (terrain.Native.isDigging(this.shovelNative)) {
                    this.terrainToolCollection = terrain.Native.getToolCollection(this.shovelNative);
                    double toolMass = this.terrainToolCollection.getSoilParticleAggregate().getRigidBodyMassSum();
                    totalMass += (float) toolMass;
                }
            }
            return totalMass;
        }
    }
}
