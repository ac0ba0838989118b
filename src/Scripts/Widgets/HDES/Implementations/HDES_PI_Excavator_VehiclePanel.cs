/*
 * Holds eight Image references, from hareImage to girofaroImage, plus an rpm Slider and an rpm
 * TextMeshProUGUI text; it defines no methods.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Excavator_VehiclePanel : AbstractHComponentDescriptor
    {
        public Image hareImage;

        public Image tortoiseImage;

        public Image tempAlertImage;

        public Image engineOnImage;

        public Image battImage;

        public Image lockImage;

        public Image alarmImage;

        public Image girofaroImage;

        public Slider rpmSlider;

        public TextMeshProUGUI rpmText;
    }
}
