/*
 * Holds eleven light telltale Images: beam, full beam, fog, position, front and rear work lights,
 * rotary light, Warning and both blinkers. It repeats HDES_PP_Lights' eight fields and adds work
 * and rotary lights, but it does not inherit from that class.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FullBeamLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image PositionLights;
        public Image FrontWorkLights;
        public Image RearWorkLights;

        public Image RotaryLight;

        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
    }
}
