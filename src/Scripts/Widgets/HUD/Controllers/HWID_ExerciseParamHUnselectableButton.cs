/*
 * Non-selectable widget that shows its data string as category text, translated through the
 * injected localization service when one is present.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HWID_ExerciseParamHUnselectableButton : HWidget
    {
        public Text CategoryText;

        /// <summary>
        /// Returns the class name through nameof, so it follows renames.
        /// </summary>
        public static new string ToString()
        {
            return nameof(HWID_ExerciseParamHUnselectableButton);
        }

        public override void ApplyData(object data)
        {
            if (CategoryText != null)
            {
                // The data must be a string; without localization the raw key is shown.
                CategoryText.text = _localization != null ? _localization.Get((string)data) : (string)data;
            }
        }

        public override void RefreshData(object data)
        {
            ApplyData(data);
        }
    }
}
