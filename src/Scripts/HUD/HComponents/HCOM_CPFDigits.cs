/*
 * Reads a CPF entered as a row of digit widgets and passes it to two PlayMaker state machines,
 * simulator and login, which always receive the same events. InitializeComponent collects the
 * HWidgets found under the children "Digit1/Button" through "Digit11/Button". GetCPF joins the
 * digits of every HUD_E_CPFDigit in hudElements order. ShowComponent must run before HandleCPF,
 * because it supplies the read event name and the name of the login FSM string variable that
 * receives the CPF. Nothing is sent unless both state machines were found.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// HCOM_CPFDigits : Gets the user's CPF number.
    /// </summary>
    /// 
    /// @ingroup g_hudComponent
    /// <para>
    /// ID: HCOM_CPFDigits
    /// Ingroup: Publics, HandlingComponents @n @n
    /// Inherit: AbstractHComponent
    /// Uses: HutongGames.PlayMaker
    /// <para>
    /// <b> Secuence Diagram </b> @n @n
    /// \image html HCOM_CPFDigits.jpg "HCOM_CPFDigits.cs" width=100% @n @n
    /// </para>
    /// </para>
    /// 
    public class HCOM_CPFDigits : AbstractHComponent
    {
        [Inject]
        private FsmFactory _playmakerFSMGameObject;

        [Inject]
        private ILocalizationService _localization;
        
        /// <summary>
        /// The read event name comes from screen data in ShowComponent. The cancel event name comes
        /// from the descriptor in InitializeComponent.
        /// </summary>
        protected string _fsmCpfReadEvent;
        protected string _fsmCpfCancelEvent;

        protected HDES_CPFDigits _descriptorCpfDigits;
        /// <summary>
        /// Name of the login FSM string variable that HandleCPF fills with the CPF. It is set by
        /// ShowComponent.
        /// </summary>
        private string _cpfStringContainer;
        
        private PlayMakerFSM simulatorFsm = null;
        private PlayMakerFSM loginFsm = null;

        [Inject]
        private void ResolveDependencies()
        {
            // Both machines are resolved once, at injection. If either lookup finds no
            // PlayMakerFSM, CancelCPF and HandleCPF send nothing.
            simulatorFsm = _playmakerFSMGameObject.GetSimulatorFsm().GetComponent<PlayMakerFSM>();
            loginFsm = _playmakerFSMGameObject.GetLoginFsm().GetComponent<PlayMakerFSM>();
        }

        /// <summary>
        /// Missing children, and children without an HWidget, are skipped. hudElements can
        /// therefore hold fewer than eleven digits.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            _descriptorCpfDigits = (descriptor as HDES_CPFDigits);
            _fsmCpfCancelEvent = _descriptorCpfDigits.CPFCancelReadEventName;

            for (int index = 1; index < 12; ++index) // Hay 11 digitos
            {
                Transform button = transform.Find("Digit" + index + "/Button");

                if (button != null)
                {
                    HWidget hWidget = button.GetComponent<HWidget>();
                    if (hWidget == null)
                    {
                        continue;
                    }

                    hWidget.ParentComponent = this;
                    hudElements.Add(hWidget);
                }
            }
            
            _descriptorCpfDigits.acceptButton.GetComponent<Button>().onClick.AddListener(HandleCPF);
        }

        public void CancelCPF()
        {
            // Send fsm play maker next event
            if (simulatorFsm != null && loginFsm != null)
            {
                simulatorFsm.SendEvent(_fsmCpfCancelEvent);
                loginFsm.SendEvent(_fsmCpfCancelEvent);
            }
        }

        public void HandleCPF()
        {
            string CPF = GetCPF();
            Debug.Log("CPF Confirmado: " + CPF);

            // Send CPF to fsm play maker
            if (simulatorFsm != null && loginFsm != null)
            {
                // If the login FSM has no string variable with this name, the CPF is not stored,
                // but both events are still sent.
                var cipVar = loginFsm.Fsm.Variables.FindFsmString(_cpfStringContainer);

                if (cipVar != null)
                {
                    cipVar.Value = CPF;
                }

                simulatorFsm.SendEvent(_fsmCpfReadEvent);
                loginFsm.SendEvent(_fsmCpfReadEvent);
                // Clicks after a successful send do nothing. If either FSM is missing the listener
                // stays, so the user can press accept again.
                _descriptorCpfDigits.acceptButton.GetComponent<Button>().onClick.RemoveListener(HandleCPF);
            }
        }

        internal void GoToAcceptButton()
        {
            EventSystem.current.SetSelectedGameObject(_descriptorCpfDigits.acceptButton.gameObject);
        }

        /// <summary>
        /// The exact type match excludes subclasses of HUD_E_CPFDigit. Example: digits 1, 0, 5 in
        /// list order give "105".
        /// </summary>
        public string GetCPF()
        {
            string CPF = string.Empty;

            foreach (HWidget hWidget in hudElements)
            {
                if (hWidget.GetType() != typeof(HUD_E_CPFDigit))
                {
                    continue;
                }

                // Set the CPF value.
                CPF += ((HUD_E_CPFDigit)hWidget).number;
            }

            return CPF;
        }

        /// <summary>
        /// Uses the same exact type filter as GetCPF and sets each matching digit to 0, so GetCPF
        /// then returns a string of zeros.
        /// </summary>
        public void ResetCPF()
        {
            // Reset the CPF value.
            Debug.Log("Reset CPF");

            foreach (HWidget hWidget in hudElements)
            {
                if (hWidget.GetType() != typeof(HUD_E_CPFDigit))
                {
                    continue;
                }

                // Set the CPF value.
                ((HUD_E_CPFDigit)hWidget).number = 0;
            }
        }

        public override void ShowComponent(object screenData)
        {
            // Any other screen data type throws here. A null skips the block and keeps the event
            // and variable names from the previous showing.
            DataObject.CPFScreenData data = (DataObject.CPFScreenData)screenData;

            if (data != null)
            {
                // Read the FSM event names for this component.
                _fsmCpfReadEvent = data.CpfReadFsmEventName;
                _cpfStringContainer = data.CpfStringContainer;
                _descriptorCpfDigits.formTitle.text = _localization.Get(data.IsStudent ? "Locution_2054" : "Locution_2053");
            }
        }
    }
}
