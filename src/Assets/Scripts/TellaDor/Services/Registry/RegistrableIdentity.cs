using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Registry
{
    /// <summary>
    /// The identity of a game object across a session and its replay: an object of the scene has its id set in the
    /// scene; a created one takes the next free id when it wakes, and the replay gives the re-created one its recorded id.
    /// </summary>
    public class RegistrableIdentity : MonoBehaviour
    {
        private static int lastInstanceID;

        public int instanceID;
        public List<RegistryType> registryTypes = new List<RegistryType>();
        /// <summary>The id of the prefab that the object comes from, which stays the same across sessions.</summary>
        public string GUID;

        public int InstanceID
        {
            get { return instanceID; }
            set
            {
                instanceID = value;
                lastInstanceID = Mathf.Max(lastInstanceID, value);
            }
        }

        public bool IsRegistredOnType(RegistryType type)
        {
            return registryTypes.Contains(type);
        }

        private void Awake()
        {
            InstanceID = instanceID != 0 ? instanceID : lastInstanceID + 1;
        }
    }
}
