using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>What a popup shows (title and message locution keys) and how it closes: by itself after closeAt seconds when autoClose (answering its default signal), or by its buttons.</summary>
    public class PopUpData : ScriptableObject
    {
        public string title;
        public string message;
        public float closeAt;
        public bool hideScreenOnShow;
        public bool autoClose;
        public PopUpButtonMode buttons;

        /// <summary>The signal that the popup's callback receives when the popup closes by itself (none: it receives none).</summary>
        public string defaultButtonSignal;
    }

    /// <summary>Which popups a popup that is shown closes.</summary>
    public enum POPUP_CLOSE_MODE
    {
        LAST,
    }

    /// <summary>The names of the HUD's default popup prefabs.</summary>
    public enum EDefaultPopupPrefabs
    {
        DefaultBlockPopupPrefab,
        DefaultBlockSmallPopupPrefab,
    }
}
