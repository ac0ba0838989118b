using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The training manager's editor of the exercise's circuit lines.</summary>
    public class TrainingManagerEditorCircuitLinesManager : MonoBehaviour
    {
    }
}
