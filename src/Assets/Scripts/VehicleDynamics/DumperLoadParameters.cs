/*
 * Asset holding a dumper's optimal load weight in kilograms, 40,000 by default.
 */
using UnityEngine;

namespace VehicleDynamics
{
    [CreateAssetMenu(menuName = "VehicleDynamics/DumperLoadParameters")]
    public class DumperLoadParameters : ScriptableObject
    {
        [Tooltip("Kilograms of the optimal load")]
        public float optimalLoadWeight = 40000f;
    }
}
