/*
 * MonoBehaviour with a nested Zenject PlaceholderFactory, so the container builds its instances.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class EditFreeRoutesCanvas : MonoBehaviour
    {
        public class EditFreeRouteCanvasFactory : PlaceholderFactory<EditFreeRoutesCanvas> { }
    }
}
