/*
 * GUI operations: the HUD monitors, screens and HUD widgets built from prefab names, sprite
 * atlases, and popups. One ShowPopup overload closes the popup by a POPUP_CLOSE_MODE. The other
 * passes signal strings to a callback that returns a bool. GetSpriteAtlas both returns the atlas
 * and takes a callback for when it is ready.
 */
using System;
using System.Collections.Generic;
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.U2D;

namespace TellaDor.Services
{
    public interface IGUIService
    {
        List<HUDMonitor> GetMonitors { get; }

        GameObject CreateScreen(string prefabName);

        HWidget CreateHUDElement(string elementName, GameObject parent);

        SpriteAtlas GetSpriteAtlas(string atlasName, Action<UnityEngine.Object> onAtlasReady);

        void ShowPopup(PopUpData data, string prefabName, POPUP_CLOSE_MODE closeMode);

        void ShowPopup(PopUpData data, string prefabName, Func<string, bool> signalCallback);

        void ShowMessageInPopupForSeconds(string title, string message, float seconds);

        void EvaluatePopupSignal(string signal);

        void CloseLastPopup();
    }
}
