/*
 * Each LateUpdate turns this object about the vertical axis to face target, ignoring height. It
 * skips when target is missing or shares its horizontal position, since a zero direction has no
 * rotation.
 */
using UnityEngine;

namespace TellaDor.Vehicles
{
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
