/*
 * Contract for a HUD screen: setup, show and hide with screen data, per-ID component visibility,
 * registration of its components, and placement on one of a list of monitors with an optional
 * monitor background.
 */
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public interface IHScreen
    {
        bool DebugMode { get; set; }

        bool IsVRScreen { get; }

        bool StaticScreen { get; set; }

        UnityEngine.GameObject firstSelectableObject { get; set; }

        void InitializeScreen();

        void ShowScreen(object screenData);

        void HideScreen();

        void ShowComponent(string id);

        void HideComponent(string id);

        void RegisterComponent(IHComponent component);

        bool MustShowMonitorBackground();

        string GetMaterialBackgroundName();

        int GetMonitorIndexForThisScreen();

        void Positionate(List<HUDMonitor> monitors);
    }
}
