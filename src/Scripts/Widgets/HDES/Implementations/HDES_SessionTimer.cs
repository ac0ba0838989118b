/*
 * Holds a TMP_Text for the timer and its Canvas, as fields only.
 */
using TellaDor.HUD.Services;
using TMPro;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_SessionTimer : AbstractHComponentDescriptor
    {

        public TMP_Text TimerText;
        public Canvas canvas;
    }
}
