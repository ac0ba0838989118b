using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>The traffic's parts that the traffic services share.</summary>
    public static class TrafficService
    {
        /// <summary>Makes the holder of the collider that encapsulates the trainee's machine, for the traffic cars to see it.</summary>
        public class ColliderFactory : PlaceholderFactory<Transform>
        {
        }
    }
}
