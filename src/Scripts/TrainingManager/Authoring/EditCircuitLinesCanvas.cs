using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The menu that edits the circuit lines.</summary>
    public class EditCircuitLinesCanvas : MonoBehaviour
    {
        public class EditCircuitLinesCanvasFactory : PlaceholderFactory<EditCircuitLinesCanvas> { }
    }
}
