/*
 * Holds a results screen's references: title and subtitle texts, two VerticalLayoutGroup grids
 * with matching level menus, accept and back Selectables, and a time bar with four Images named
 * for the tens and units of minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_Results : AbstractHComponentDescriptor
    {

        public Text SubtittleText;

        public Text TittleText;

        public VerticalLayoutGroup GridLevel1;
        public VerticalLayoutGroup GridLevel2;

        public GameObject MenuLevel1;
        public GameObject MenuLevel2;

        public Selectable AcceptButton;
        public Selectable BackButton;

        public Image TimeBar;
        public Image TenMinute;
        public Image UnitMinute;
        public Image TenSecond;
        public Image UnitSecond;
    }
}
