/*
 * Keeps a charge level from 0 to 1, full at 1 and empty at 0. SetFillRate clamps, so 1.3 becomes
 * 1.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class Battery : MonoBehaviour, IBattery
    {
        [SerializeField, Range(0f, 1f)] private float fillRate = 1f;

        public float FillRate => fillRate;

        public bool IsFull() => fillRate >= 1f;

        public bool IsEmpty() => fillRate <= 0f;

        public void SetFull() => fillRate = 1f;

        public void SetEmpty() => fillRate = 0f;

        public void SetFillRate(float rate) => fillRate = Mathf.Clamp01(rate);
    }
}
