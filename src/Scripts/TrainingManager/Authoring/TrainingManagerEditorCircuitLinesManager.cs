/*
 * Declares an empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorCircuitLinesManager : MonoBehaviour
    {
    }
}
