using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>The head of a category of the free-practice menu's parameters: its name, not a button to choose.</summary>
    public class HWID_ExerciseParamHUnselectableButton : HWidget
    {
        public Text CategoryText;

        /// <summary>The HUD element's name, which the GUI service creates it by.</summary>
        public static new string ToString()
        {
            return nameof(HWID_ExerciseParamHUnselectableButton);
        }

        public override void ApplyData(object data)
        {
            if (CategoryText != null)
            {
                CategoryText.text = _localization != null ? _localization.Get((string)data) : (string)data;
            }
        }

        public override void RefreshData(object data)
        {
            ApplyData(data);
        }
    }
}
