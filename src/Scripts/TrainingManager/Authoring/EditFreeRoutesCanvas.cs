using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The menu that edits the free routes.</summary>
    public class EditFreeRoutesCanvas : MonoBehaviour
    {
        public class EditFreeRouteCanvasFactory : PlaceholderFactory<EditFreeRoutesCanvas> { }
    }
}
