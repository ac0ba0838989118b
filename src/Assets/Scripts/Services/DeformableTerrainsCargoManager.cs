/*
 * Tracks when a cargo container among the machine's children last lost cargo, and whether that
 * container is within a height limit above the machine. Start subscribes to every container's
 * cargo-variation event, and each drop in cargo records the time and the container. IsUnloading
 * stays true for unloadingTime seconds after the latest drop. Containers added after Start are not
 * watched.
 */
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services
{
    public class DeformableTerrainsCargoManager : MonoBehaviour
    {
        [SerializeField] private float maxSafeUnloadHeight = 5f;
        [Tooltip("Seconds that the machine is still unloading after its cargo last fell")]
        [SerializeField] private float unloadingTime = 0.5f;

        private VehicleCargoContainer[] _containers;
        private VehicleCargoContainer _unloadingContainer;
        /// <summary>
        /// Negative infinity makes the elapsed time infinite, so IsUnloading is false before any
        /// drop.
        /// </summary>
        private float _lastUnloadTime = float.NegativeInfinity;

        /// <summary>
        /// With unloadingTime 0.5 and a drop at 10.0 s, this is true up to 10.5 s.
        /// </summary>
        public bool IsUnloading => Time.time - _lastUnloadTime <= unloadingTime;

        private void Start()
        {
            _containers = GetComponentsInChildren<VehicleCargoContainer>();
            foreach (var container in _containers)
            {
                container.OnCargoVariation += (previous, current, max) =>
                {
                    if (current < previous)
                    {
                        // Only a decrease counts; rises and equal values leave the time and the
                        // container as they were.
                        _lastUnloadTime = Time.time;
                        _unloadingContainer = container;
                    }
                };
            }
        }

        public bool IsUnloadingAtSafeHeight()
        {
            // Before any drop there is no container, and the state counts as safe.
            if (_unloadingContainer == null)
                return true;
            // Height is the world-y difference between the container's origin and this object's
            // origin. For example, 7 − 1 = 6 is over the default limit of 5.
            return _unloadingContainer.transform.position.y - transform.position.y <= maxSafeUnloadHeight;
        }
    }
}
