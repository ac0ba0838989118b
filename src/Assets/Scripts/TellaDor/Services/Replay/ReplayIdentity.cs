using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Marks a game object that the replay records: the prefab (the resource name) that the Replay mode creates again
    /// to play it back; an object of the scene has none, and is found in the scene by its RegistrableIdentity.
    /// </summary>
    public class ReplayIdentity : MonoBehaviour
    {
        public string prefabName;
    }
}
