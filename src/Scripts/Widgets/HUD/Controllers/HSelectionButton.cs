using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A button of a parameters' list that shows a parameter's title and the value chosen of those it can take; each
    /// click chooses the next value, round again after the last.
    /// </summary>
    public abstract class HSelectionButton : HButton
    {
        public Text ValueText;

        protected ExerciseParamValue[] values = new ExerciseParamValue[0];

        protected int selected;

        protected ExerciseParamValue SelectedValue
        {
            get { return values.Length > 0 ? values[selected] : null; }
        }

        /// <summary>The values to choose from, the one chosen kept when it is among them (else the first).</summary>
        protected void SetValues(string title, ExerciseParamValue[] newValues, string chosen)
        {
            values = newValues ?? new ExerciseParamValue[0];
            selected = Mathf.Max(0, System.Array.FindIndex(values, v => v.Value == chosen));
            if (ButtonTitle != null)
            {
                ButtonTitle.text = title;
            }
            ShowValue();
        }

        public override void ProcessOnClick()
        {
            if (values.Length == 0)
            {
                return;
            }

            selected = (selected + 1) % values.Length;
            ShowValue();
            OnValueChosen();
        }

        protected abstract void OnValueChosen();

        void ShowValue()
        {
            if (ValueText != null)
            {
                ValueText.text = SelectedValue != null ? SelectedValue.ShowValueAs : string.Empty;
            }
        }

        /// <summary>The button's sprite for its place in the list, from the atlas.</summary>
        public static void ChangeSprite(Button button, BUTTON_POSITION_SPRITE position, SpriteAtlas atlas)
        {
            Image image = button.GetComponent<Image>();
            Sprite sprite = atlas.GetSprite("HUD_SelectionButton_" + position);
            if (image != null && sprite != null)
            {
                image.sprite = sprite;
            }
        }
    }
}
