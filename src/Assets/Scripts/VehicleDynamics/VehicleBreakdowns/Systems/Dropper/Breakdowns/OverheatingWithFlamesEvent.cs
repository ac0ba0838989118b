/*
 * Wraps a smoke particle effect. Init spawns the descriptor's prefab under the parent, keeps the
 * ParticleSystem found in it and hides it; FireSmokeEvent and StopSmokeEvent then show or hide
 * that object, so Init must run first.
 */
using TellaDor.Services;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
    public class OverheatingWithFlamesEvent
    {
        private ParticleSystem _smokeEvent;

        public void FireSmokeEvent() => _smokeEvent.gameObject.SetActive(true);
        public void StopSmokeEvent() => _smokeEvent.gameObject.SetActive(false);
        

        public void Init(OverHeatSmokeDescriptor descriptor, 
            Transform parent, IGameObjectCreationService gameObjectCreationService)
        {
            _smokeEvent = gameObjectCreationService.Create(descriptor.smokePrefab,parent).GetComponentInChildren<ParticleSystem>();
            _smokeEvent.gameObject.SetActive(false);
        }
    }
}
