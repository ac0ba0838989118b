/*
 * Holds a legacy InputField, the user and format error texts, an accept control, a help group and
 * an event name string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_CIPLogin : AbstractHComponentDescriptor
    {
        public InputField CIPInputField;

        public Text UserText;

        /// <summary>
        /// Typed as Selectable, so a Button or a Toggle can be assigned here.
        /// </summary>
        public Selectable AcceptButton;

        public GameObject InfoHelpGroup;

        public string FsmAcceptEvent;

        public Text IncorrectCIPFormat;
    }
}
