using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>Marks the object that the record service creates for the scene's recorders (the environment's).</summary>
    public class ReplayServicesDescriptor : MonoBehaviour
    {
    }
}
