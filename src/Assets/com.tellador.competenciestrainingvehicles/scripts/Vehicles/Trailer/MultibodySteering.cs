using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>The steering of a towed body: each frame it turns about its vertical axis to point at its target.</summary>
    public class MultibodySteering : MonoBehaviour
    {
        public Transform target;

        private void LateUpdate()
        {
            if (target == null)
            {
                return;
            }

            Vector3 direction = target.position - transform.position;
            direction.y = 0f;
            if (direction.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }
    }
}
