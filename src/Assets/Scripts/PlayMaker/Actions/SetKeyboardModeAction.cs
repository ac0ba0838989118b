/*
 * Switches the input map to the keyboard layout named by KeyboadMode, but only when the input
 * service reports at least one of eight listed player inputs as enabled.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class SetKeyboardModeAction : FsmStateAction {

        /// <summary>
        /// Its enum name is passed as the layout name, so each value must match a layout name known
        /// to the input map service.
        /// </summary>
        public KeyboarMode KeyboadMode;
        
        [Inject] IInputMapService _inputMapService;


        public override void OnEnter()
        {
            base.OnEnter();

            // Player inputs are checked by their enum names as strings. If none of these eight is
            // enabled, the layout is left unchanged and the action still finishes.
            if( _inputMapService.IsPlayerEnabled(PlayerInput.Automotive.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.AutomotiveSB.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.EventsSIM.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.EventsSIMSB.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.OnlyBabel.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.OnlyBabelSB.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.Military.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.OnlyBabelMilitary.ToString()))
            {
                _inputMapService.SetLayoutEnabled(KeyboadMode.ToString());
            }
            Finish();
        }
    }
}
