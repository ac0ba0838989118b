/*
 * Holds eight light telltale Images, covering beam, full beam, front and rear fog, position,
 * Warning and both blinkers, with no methods.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FullBeamLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image PositionLights;
        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
    }
}
