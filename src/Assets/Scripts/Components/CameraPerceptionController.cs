using UnityEngine;

namespace Perception
{
    /// <summary>The perception of a logic camera: it starts once, when its camera wakes.</summary>
    public class CameraPerceptionController : MonoBehaviour, ICameraPerceptionController
    {
        public bool Initialized { get; private set; }

        public void Init()
        {
            Initialized = true;
        }
    }
}
