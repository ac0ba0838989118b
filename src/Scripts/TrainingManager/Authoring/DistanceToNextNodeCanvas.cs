using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The label that shows the distance from a node to the next.</summary>
    public class DistanceToNextNodeCanvas : MonoBehaviour
    {
        public class DistanceToNextNodeCanvasFactory : PlaceholderFactory<DistanceToNextNodeCanvas> { }
    }
}
