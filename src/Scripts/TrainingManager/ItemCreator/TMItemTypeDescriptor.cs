/*
 * Tags a scene object with the kind of training-manager item it stands for.
 */
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class TMItemTypeDescriptor : MonoBehaviour
    {
        public TMItemType ItemType;
    }
}
