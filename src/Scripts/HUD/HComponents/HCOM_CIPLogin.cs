/*
 * Collects a CIP text entry on the login HUD, stores it on the context service's current student
 * or instructor, then advances the login PlayMaker state machine. ShowComponent must run before
 * the accept button is pressed, because it sets _isStudent from the screen data and clears the
 * field. Typing in the field shows the help group and hides the format error. The cancel input
 * only moves selection to the accept button while the field is focused. After a successful save
 * the field, button and cancel listeners are removed, so later accepts do nothing unless
 * InitializeComponent wires them again.
 */
using HutongGames.PlayMaker;
using TellaDor.Configuration;
using TellaDor.HUD.DataObject;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_CIPLogin : AbstractHComponent
    {
        [Inject]
        private IContextService _contextService;

        [Inject]
        private FsmFactory _playmakerFsmGameObject;

        [Inject]
        private ILocalizationService _localization;

        [Inject]
        private IInputService _inputService;

        protected HDES_CIPLogin cipLoginDescriptor;
        /// <summary>
        /// Set on each ShowComponent from InfoScreenData. It chooses the prompt text and whether
        /// SaveCIPInContext writes to CurrentStudent or CurrentInstructor.
        /// </summary>
        private bool _isStudent;
        private PlayMakerFSM _loginFsm = null;

        /// <summary>
        /// Zenject runs [Inject] methods after field injection, so _playmakerFsmGameObject is
        /// already set here.
        /// </summary>
        [Inject]
        private void ResolveDependencies()
        {
            // If the login object has no PlayMakerFSM this stays null. SaveCIPInContext then
            // stores the CIP but sends no event and keeps its listeners.
            _loginFsm = _playmakerFsmGameObject.GetLoginFsm().GetComponent<PlayMakerFSM>();
        }
        
        /// <summary>
        /// Expects an HDES_CIPLogin descriptor. The as-cast gives null for any other type, and the
        /// listener wiring below then fails.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            cipLoginDescriptor = (descriptor as HDES_CIPLogin);

            cipLoginDescriptor.CIPInputField.onValueChanged.AddListener(a =>
            {
                FocusInput();
            });

            cipLoginDescriptor.AcceptButton.GetComponent<Button>().onClick.AddListener(SaveCIPInContext);
            _inputService.SubscribeButtonPressed(ReturnButtonPressed, (int)RewiredInputActionId.Cancel);
        }

        public override void ShowComponent(object screenData)
        {
            // Any type other than InfoScreenData throws InvalidCastException. A null passes the
            // cast and then fails on IsStudent.
            InfoScreenData data = (InfoScreenData) screenData;
            _isStudent = data.IsStudent;
            cipLoginDescriptor.CIPInputField.text = string.Empty;
            cipLoginDescriptor.InfoHelpGroup.SetActive(false);
            cipLoginDescriptor.UserText.text = _localization.Get(_isStudent ? "Locution_0064" : "Locution_0063");
        }

        private void SaveCIPInContext()
        {
            // Only null or empty text is rejected. For example, " " passes as a valid CIP.
            if (ValidateCIP(cipLoginDescriptor.CIPInputField.text))
            {
                if (_isStudent)
                {
                    _contextService.CurrentStudent.CIP = cipLoginDescriptor.CIPInputField.text;
                }
                else
                {
                    _contextService.CurrentInstructor.CIP = cipLoginDescriptor.CIPInputField.text;
                }
                
                if (_loginFsm != null)
                {
                    // Listeners are dropped before the event is sent, so no click or cancel press
                    // reaches this component once the login flow moves on.
                    RemoveListeners();
                    _loginFsm.SendEvent(cipLoginDescriptor.FsmAcceptEvent);
                }
            }
            else
            {
                cipLoginDescriptor.CIPInputField.text = string.Empty;
                cipLoginDescriptor.InfoHelpGroup.SetActive(false);
                cipLoginDescriptor.IncorrectCIPFormat.gameObject.SetActive(true);
            }
        }

        public bool ValidateCIP(string CIP)
        {
            // Examples: null gives false, "" gives false, "123" gives true.
            return CIP != null && !CIP.Equals(string.Empty);
        }

        private void FocusInput()
        {
            // Runs on every edit through onValueChanged, which also hides the error left by a
            // failed accept.
            cipLoginDescriptor.InfoHelpGroup.SetActive(true);
            cipLoginDescriptor.IncorrectCIPFormat.gameObject.SetActive(false);
        }
        
        private void UnfocusInput()
        {
            cipLoginDescriptor.InfoHelpGroup.SetActive(false);
            EventSystem.current.SetSelectedGameObject(cipLoginDescriptor.AcceptButton.gameObject);
        }
        
        private void RemoveListeners()
        {
            cipLoginDescriptor.CIPInputField.onEndEdit.RemoveAllListeners();
            cipLoginDescriptor.CIPInputField.onValueChanged.RemoveAllListeners();
            cipLoginDescriptor.AcceptButton.GetComponent<Button>().onClick.RemoveAllListeners();
            _inputService.UnsubscribeButtonPressed(ReturnButtonPressed, (int)RewiredInputActionId.Cancel);
        }
        
        private void ReturnButtonPressed(InputEventData obj)
        {
            // Cancel presses are ignored unless the input field has focus.
            if (cipLoginDescriptor.CIPInputField.isFocused)
            {
                UnfocusInput();
            }
        }
    }
}
