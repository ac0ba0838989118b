using UnityEngine;
using TellaDor.HUD.Services;
using System;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Button used in dialogues to respond to an action required of the user.
    /// </summary>
    public class HDialogButton : HButton
    {
        #region Variables

        [SerializeField]
        private DIALOG_SIGNAL dialogSignal;

        /// <summary>
        /// Delegate function that perform de validation of the response of the dialog.
        /// When returns FALSE, there is an error on the data and the dialog is not closed. 
        /// </summary>
        public Func<string, bool> signalCallback;

        public DIALOG_SIGNAL DialogSignal
        {
            get { return dialogSignal; }
            set { dialogSignal = value; }
        }

        #endregion

        #region Methods
        [Inject]
        protected void Initialize()
        {
            ButtonTitle.text = _localization.Get(ButtonTitle.text);
        }

        public override void ProcessOnClick()
        {
            bool OnSuccess = true;
            if (signalCallback != null)
            {
                OnSuccess = signalCallback(dialogSignal.ToString());
            }

            if (_guiService != null && OnSuccess)
            {
                _guiService.EvaluatePopupSignal(dialogSignal.ToString());
                _guiService.CloseLastPopup();
            }
        }

        public override void ProcessOnSelect()
        {
            base.ProcessOnSelect();
            GetComponent<UnityEngine.UI.Button>().Select();
        }

        public override void ApplyData(object data)
        {

        }
        public override void RefreshData(object data)
        {

        }

        #endregion
    }
}
