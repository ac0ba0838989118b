/*
 * MonoBehaviour whose nested Zenject PlaceholderFactory creates instances through whatever the
 * container binds to that factory.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class DistanceToNextNodeCanvas : MonoBehaviour
    {
        public class DistanceToNextNodeCanvasFactory : PlaceholderFactory<DistanceToNextNodeCanvas> { }
    }
}
