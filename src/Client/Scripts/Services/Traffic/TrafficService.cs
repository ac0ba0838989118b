/*
 * Nests ColliderFactory, a Zenject placeholder factory whose Create produces a Transform.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public static class TrafficService
    {
        public class ColliderFactory : PlaceholderFactory<Transform>
        {
        }
    }
}
