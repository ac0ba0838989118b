/*
 * Holds fourteen Image icons for a shovel display panel's warning and status lamps; the field
 * names are kept as they stand.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Shovel_DisplayPanelIcons : AbstractHComponentDescriptor
    {
        public Image bloqueoRPMMotor;
        /// <summary>
        /// controlAmortigüadorCazo has a separate Yellow Image on the next line, so that state is
        /// covered by two icons.
        /// </summary>
        public Image controlAmortigüadorCazo;
        public Image controlAmortigüadorCazoYellow;
        public Image falloSistFrenoAutom;
        public Image sistRegeneración;
        public Image regenAutoOff;
        public Image regenWarning;
        public Image hydraulicSistLock;
        public Image secondaryDirection;
        public Image operadorNoPresente;
        public Image autoOffBecauseTemp;
        public Image autoExcavation;
        public Image cazoFlotante;
        public Image assistTipOff;
    }
}
