/*
 * Holds the CPF form's last digit button, title, accept control, horizontal grid and help group,
 * plus two event name strings, one for confirm and one for cancel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_CPFDigits : AbstractHComponentDescriptor
    {
        public HUD_E_CPFDigit lastNumberButton;

        public Text formTitle;

        public Selectable acceptButton;

        public HorizontalLayoutGroup grid;

        public GameObject infoHelpGroup;

        public string CPFConfirmReadEventName;

        public string CPFCancelReadEventName;
    }
}
