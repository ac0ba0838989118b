/*
 * Drives the passenger's Animator on layer 0: it reads and plays states by full path hash,
 * switches the Animator on or off, and sets the Handicapped bool.
 */
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    public class PassengerAnimationController : MonoBehaviour
    {
        private static readonly int HandicappedId = Animator.StringToHash("Handicapped");

        private Animator animator;

        /// <summary>
        /// The Animator is fetched with GetComponent on first use and cached. It is fetched again
        /// if the cached one has been destroyed.
        /// </summary>
        private Animator Animator => animator != null ? animator : (animator = GetComponent<Animator>());

        public int GetFullHash()
        {
            return Animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
        }

        public void PlayInFixedTime(int fullPathHash, float fixedTime)
        {
            Animator.PlayInFixedTime(fullPathHash, 0, fixedTime);
        }

        public void SetEnable(bool enable)
        {
            Animator.enabled = enable;
        }

        public void SetHandicapped()
        {
            Animator.SetBool(HandicappedId, true);
        }
    }
}
