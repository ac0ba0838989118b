/*
 * Marks a spawned object with the prefab name that recording writes and replay matches.
 */
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayIdentity : MonoBehaviour
    {
        public string prefabName;
    }
}
