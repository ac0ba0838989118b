/*
 * Holds UnitsDisplay references for the limiter and cruise control speeds, an Image for each, and
 * a TempomatArtImage, as fields only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_OnboardTechnology : AbstractHComponentDescriptor
    {
        public UnitsDisplay LimiterSpeed;
        public UnitsDisplay CruiseControlSpeed;
        public Image LimiterImage;
        public Image CruiseControlImage;
        public Image TempomatArtImage;
    }
}
