using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The kind of item that a training manager's asset is, when its prefab tells it.</summary>
    public class TMItemTypeDescriptor : MonoBehaviour
    {
        public TMItemType ItemType;
    }
}
