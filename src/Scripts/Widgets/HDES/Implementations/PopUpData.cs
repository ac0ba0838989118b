/*
 * Popup settings asset with title, message, close time, hide and auto-close flags, button mode and
 * default button signal, plus two enums for close mode and default popup prefabs.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class PopUpData : ScriptableObject
    {
        public string title;
        public string message;
        public float closeAt;
        public bool hideScreenOnShow;
        public bool autoClose;
        public PopUpButtonMode buttons;

        /// <summary>
        /// PopUpButtonsSignals holds ACCEPT and CANCEL string constants suited to this field.
        /// </summary>
        public string defaultButtonSignal;
    }

    public enum POPUP_CLOSE_MODE
    {
        LAST,
    }

    public enum EDefaultPopupPrefabs
    {
        DefaultBlockPopupPrefab,
        DefaultBlockSmallPopupPrefab,
    }
}
