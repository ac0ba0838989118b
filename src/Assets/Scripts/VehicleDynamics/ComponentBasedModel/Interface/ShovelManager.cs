/*
 * Estimates how many particles a shovel carries. Each physics step, it reads the soil particle
 * mass on the AGX deformable terrain tool and divides it by a fixed particle mass. It stays idle
 * until InitializedByService supplies the terrain and shovel; setting new parameters resets the
 * count to zero.
 */
using AGXUnity.Model;
using TellaDor.SimulatorModes;
using UnityEngine;

namespace VehicleDynamics
{
    public class ShovelManager : MonoBehaviour
    {
        [Tooltip("Kilograms of material of each particle")]
        [SerializeField] private float particleMass = 100f;

        private ShovelParameters shovel;
        private DeformableTerrain deformableTerrain;
        private int particles;

        public void InitializedByService(ShovelParameters shovel, DeformableTerrain deformableTerrain, bool isGraphicVehicle, Mode simulatorMode)
        {
            this.deformableTerrain = deformableTerrain;
            SetDetectorAndParameters(shovel);
        }

        public void SetDetectorAndParameters(ShovelParameters shovel)
        {
            this.shovel = shovel;
            ResetContent();
        }

        public int GetCurrentNumOfParticles()
        {
            return particles;
        }

        public void ResetContent()
        {
            particles = 0;
        }

        private void FixedUpdate()
        {
            // A non-positive particle mass is skipped, which also avoids dividing by zero.
            if (deformableTerrain == null || shovel == null || shovel.deformableTerrainShovel == null || particleMass <= 0f)
                return;
            var tools = deformableTerrain.Native.getToolCollection(shovel.deformableTerrainShovel.Native);
            if (tools == null)
                return;
            // Example: 1,260 kg of soil with 100 kg particles gives 12.6, which rounds to 13.
            particles = Mathf.RoundToInt((float)tools.getSoilParticleAggregate().getRigidBodyMassSum() / particleMass);
        }
    }
}
