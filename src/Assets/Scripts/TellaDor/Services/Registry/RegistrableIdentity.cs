/*
 * Gives each registrable object an instance ID and the registry types it belongs to.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Registry
{
    public class RegistrableIdentity : MonoBehaviour
    {
        private static int lastInstanceID;

        public int instanceID;
        public List<RegistryType> registryTypes = new List<RegistryType>();
        public string GUID;

        public int InstanceID
        {
            get { return instanceID; }
            set
            {
                instanceID = value;
                // lastInstanceID is shared by every instance and only grows, so Awake's next
                // automatic ID lands above every ID set so far.
                lastInstanceID = Mathf.Max(lastInstanceID, value);
            }
        }

        public bool IsRegistredOnType(RegistryType type)
        {
            return registryTypes.Contains(type);
        }

        private void Awake()
        {
            // Zero means unset. If an object preset to 5 wakes before an unset one, the unset one
            // gets 6; in the other order it gets 1.
            InstanceID = instanceID != 0 ? instanceID : lastInstanceID + 1;
        }
    }
}
