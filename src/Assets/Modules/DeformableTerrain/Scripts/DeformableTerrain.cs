using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>A zone of deformable terrain of the scenery: it registers with the deformable terrains' service while it lives.</summary>
    public class DeformableTerrain : MonoBehaviour
    {
        public int zoneId;

        [InjectOptional] private IDeformableTerrainsOperationsService _service;

        private void Start()
        {
            _service?.RegisterTerrain(this);
        }

        private void OnDestroy()
        {
            _service?.UnregisterTerrain(this);
        }
    }
}
