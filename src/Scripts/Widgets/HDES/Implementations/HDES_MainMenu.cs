/*
 * Holds the three Selectable entries of a main menu as public fields and has no logic of its own.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_MainMenu : AbstractHComponentDescriptor
    {
        public Selectable FreePracticeSelectable;
        public Selectable TeachingPlanSelectable;
        public Selectable DisconnectSelectable;
    }
}
