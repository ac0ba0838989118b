using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The training manager's editor of the exercise's free routes.</summary>
    public class TrainingManagerEditorFreeRouteManager : MonoBehaviour
    {
    }
}
