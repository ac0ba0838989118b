/*
 * Holds only an Initialized flag, which stays false until Init is called.
 */
using UnityEngine;

namespace Perception
{
    public class CameraPerceptionController : MonoBehaviour, ICameraPerceptionController
    {
        public bool Initialized { get; private set; }

        public void Init()
        {
            Initialized = true;
        }
    }
}
