/*
 * Holds a retarder logo, an Image array of levels, a torque Image and a level Text, as fields
 * only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_Retarder : AbstractHComponentDescriptor
    {
        public Image RetarderLogo;
        public Image[] RetarderLevels;
        public Image RetarderTorque;
        public Text RetarderTextLevel;

    }
}
