/*
 * Stores a pedal target key with its allowed range, and stretches a UI rect horizontally to show
 * that range. SetObjetive uses min and max as normalized anchors, so 0.2 and 0.6 span 20% to 60%
 * of the parent's width. The vertical anchors are kept as they are.
 */
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_PedalHandler : MonoBehaviour
    {
        public RectTransform ObjectiveRange;

        public DriverTargetService.TargetKey TargetKey { get; private set; }

        public float MinValue { get; private set; }

        public float MaxValue { get; private set; }

        public void SetObjetive(DriverTargetService.TargetKey targetKey, float minValue, float maxValue)
        {
            TargetKey = targetKey;
            MinValue = minValue;
            MaxValue = maxValue;
            if (ObjectiveRange != null)
            {
                ObjectiveRange.anchorMin = new Vector2(minValue, ObjectiveRange.anchorMin.y);
                ObjectiveRange.anchorMax = new Vector2(maxValue, ObjectiveRange.anchorMax.y);
            }
        }
    }
}
