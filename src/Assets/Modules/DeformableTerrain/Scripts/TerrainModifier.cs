/*
 * Registers with the injected terrain operations service on Start and unregisters on OnDestroy.
 * The injection is optional, so with no service bound both calls are skipped.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableTerrains
{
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
