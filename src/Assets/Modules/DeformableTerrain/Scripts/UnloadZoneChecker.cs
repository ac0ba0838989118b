using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A zone of the scenery where cargo is loaded or unloaded: it tells when the trainee's machine (tagged "Player")
    /// enters and leaves it.
    /// </summary>
    public class UnloadZoneChecker : MonoBehaviour
    {
        public enum LoadZone
        {
            None,
            LoadZone,
            UnloadZone
        }

        public LoadZone loadZone;

        public event Action<UnloadZoneChecker> OnUnloadZoneEnter;
        public event Action<UnloadZoneChecker> OnUnloadZoneExit;

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                OnUnloadZoneEnter?.Invoke(this);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                OnUnloadZoneExit?.Invoke(this);
            }
        }
    }
}
