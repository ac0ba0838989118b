using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>The load parameters of a dumper model.</summary>
    [CreateAssetMenu(menuName = "VehicleDynamics/DumperLoadParameters")]
    public class DumperLoadParameters : ScriptableObject
    {
        [Tooltip("Kilograms of the optimal load")]
        public float optimalLoadWeight = 40000f;
    }
}
