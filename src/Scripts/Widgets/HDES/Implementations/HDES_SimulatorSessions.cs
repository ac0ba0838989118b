/*
 * Holds a VerticalLayoutGroup grid and the local replay and shutdown Buttons, and declares no
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_SimulatorSessions : AbstractHComponentDescriptor
    {

        public VerticalLayoutGroup Grid;
        public Button LocalReplayButton;
        public Button ShutdownButton;
    }
}
