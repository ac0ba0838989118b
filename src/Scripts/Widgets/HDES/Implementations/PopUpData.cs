using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>What a popup shows (title and message locution keys) and how it closes: by itself after closeAt seconds when autoClose.</summary>
    public class PopUpData : ScriptableObject
    {
        public string title;
        public string message;
        public float closeAt;
        public bool hideScreenOnShow;
        public bool autoClose;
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
