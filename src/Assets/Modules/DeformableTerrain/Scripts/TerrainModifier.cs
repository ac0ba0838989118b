using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>A tool that digs or pushes the deformable terrain (a bucket, a blade): it registers with the deformable terrains' service while it lives.</summary>
    public class TerrainModifier : MonoBehaviour
    {
        [InjectOptional] private IDeformableTerrainsOperationsService _service;

        private void Start()
        {
            _service?.RegisterTerrainModifier(this);
        }

        private void OnDestroy()
        {
            _service?.UnregisterTerrainModifier(this);
        }
    }
}
