/*
 * Runs as a PlayMaker state action that, on entering its state, tells the injected camera service
 * to turn the scene's cameras on or off according to the enableCamera flag, then finishes the
 * action.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Camera"), Tooltip("Enable instanced cameras in scene")]
    public class EnableCamerasAction : FsmStateAction
    {

        /// <summary>
        /// Passed straight to EnableCameras, so true turns the cameras on and false turns them off.
        /// </summary>
        public FsmBool enableCamera;
        private IAWSCameraService awsCamera;
        private ISimulatorModes simulatorMode;


        [Inject]
        public void Init(IAWSCameraService pawsCamera, ISimulatorModes simulatorMode)
        {
            awsCamera = pawsCamera;
            this.simulatorMode = simulatorMode;
        }


        public override void OnEnter()
        {
            // Finish is only reached inside this branch, so without a camera service the action
            // stays active and the state does not complete.
            if (ObjectUtil.IsNotNull(awsCamera))
            {
                awsCamera.EnableCameras(enableCamera.Value);
                Finish();
            }
        }
    }
}
