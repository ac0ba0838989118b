using System;
using System.Collections.Generic;
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.U2D;

namespace TellaDor.Services
{
    /// <summary>The HUD: its screens on the monitors, the widgets that components create, and the popups over the screens.</summary>
    public interface IGUIService
    {
        /// <summary>The monitors that the screens are placed on, by index.</summary>
        List<HUDMonitor> GetMonitors { get; }

        /// <summary>A new instance of the screen prefab of that name, its components injected; null when there is none.</summary>
        GameObject CreateScreen(string prefabName);

        /// <summary>A new instance of the HUD element (widget) of that id under the parent; null when there is none.</summary>
        HWidget CreateHUDElement(string elementName, GameObject parent);

        /// <summary>The sprite atlas of that name, handed to the callback when it is ready.</summary>
        SpriteAtlas GetSpriteAtlas(string atlasName, Action<UnityEngine.Object> onAtlasReady);

        /// <summary>Shows a popup of the data with the prefab of the name, closing as the mode says.</summary>
        void ShowPopup(PopUpData data, string prefabName, POPUP_CLOSE_MODE closeMode);

        /// <summary>Shows a popup of the data with the prefab of the name; its buttons' signals go to the callback.</summary>
        void ShowPopup(PopUpData data, string prefabName, Func<string, bool> signalCallback);

        /// <summary>Shows a popup with that title and message, that closes by itself after the seconds.</summary>
        void ShowMessageInPopupForSeconds(string title, string message, float seconds);

        /// <summary>Hands a signal of the last popup's buttons to its callback.</summary>
        void EvaluatePopupSignal(string signal);

        void CloseLastPopup();
    }
}
