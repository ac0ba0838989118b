/*
 * Button that cycles through a list of parameter values. SetValues loads the list and preselects a
 * value, each click moves to the next value with wraparound, and ShowValue writes the selection's
 * ShowValueAs into ValueText. Subclasses react in OnValueChosen.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public abstract class HSelectionButton : HButton
    {
        public Text ValueText;

        /// <summary>
        /// Starts empty rather than null, so Length checks work before SetValues runs.
        /// </summary>
        protected ExerciseParamValue[] values = new ExerciseParamValue[0];

        protected int selected;

        protected ExerciseParamValue SelectedValue
        {
            get { return values.Length > 0 ? values[selected] : null; }
        }

        protected void SetValues(string title, ExerciseParamValue[] newValues, string chosen)
        {
            values = newValues ?? new ExerciseParamValue[0];
            // FindIndex gives -1 when nothing matches, and Max turns that into 0. With values A,
            // B, C, chosen "B" gives 1, while "X" or null gives 0, the first value.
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
                // With no values a click does nothing and OnValueChosen is not called.
                return;
            }

            // Wraps around: with three values, index 2 goes back to 0.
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

        public static void ChangeSprite(Button button, BUTTON_POSITION_SPRITE position, SpriteAtlas atlas)
        {
            Image image = button.GetComponent<Image>();
            // The enum value's name ends the sprite name, so ALONE looks up
            // "HUD_SelectionButton_ALONE"; GetSprite returns null when the atlas has no such
            // sprite.
            Sprite sprite = atlas.GetSprite("HUD_SelectionButton_" + position);
            // Keeps the existing sprite if the button has no Image or the atlas has no match.
            if (image != null && sprite != null)
            {
                image.sprite = sprite;
            }
        }
    }
}
