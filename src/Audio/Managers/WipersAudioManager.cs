/*
 * Plays a repeating wiper sweep sound on the vehicle model while the ignition key allows it and a
 * wiper button is held. Presses and releases of the three wiper buttons, and ignition key changes
 * on the data bus, all lead to CheckInputAndChangeWiperStatus. That method picks a velocity switch
 * and restarts a coroutine that replays the sweep event at an interval set by the speed.
 * _keyState, written by the data bus handler, gates whether input has any effect. A vehicle
 * respawn stops the sound and reattaches the emitter to the new model.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers {

    public class WipersAudioManager : BaseAudioManager {
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;
        [Inject]
        private IInputService inputService;
        [Inject]
        private IDataBusService _databus;
        private PlayingAudioId wiperSound;
        /// <summary>
        /// Ignition key value from the data bus. Starting at -1 means wiper input is ignored until
        /// a key value of 0 or more arrives.
        /// </summary>
        private int _keyState = -1;

        /// <summary>
        /// Seconds per sweep at speed 1. Each replay waits duration / speed.
        /// </summary>
        public float duration = 4.05f;

        protected override void InitManager() {
            if (ObjectUtil.IsNotNull(inputService)) {
                // Both press and release are subscribed, so the wiper state is re-read every time
                // a button changes.
                inputService.SubscribeButtonReleased(OnWiperInputChanged, (int)Input.InputButton.WIPERS_ONCE);
                inputService.SubscribeButtonReleased(OnWiperInputChanged, (int)Input.InputButton.WIPERS_SLOW);
                inputService.SubscribeButtonReleased(OnWiperInputChanged, (int)Input.InputButton.WIPERS_RAPID);
                inputService.SubscribeButtonPressed(OnWiperInputChanged, (int)Input.InputButton.WIPERS_ONCE);
                inputService.SubscribeButtonPressed(OnWiperInputChanged, (int)Input.InputButton.WIPERS_SLOW);
                inputService.SubscribeButtonPressed(OnWiperInputChanged, (int)Input.InputButton.WIPERS_RAPID);
            }
            _databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IsWorking);
            vehicleService.OnStartSpawn += OnStopAudio;
        }

        private void OnStopAudio() {
            StopSound();
            StopAllCoroutines();
            // Reparents the emitter under the current vehicle model, because a spawn can replace
            // that model.
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform, transform);
        }

        private void OnWiperInputChanged(InputEventData inputEventData) {
            CheckInputAndChangeWiperStatus();
        }

        private void CheckInputAndChangeWiperStatus() {
            // Any negative key state is treated as ignition off and goes to OnStopAudio, which
            // also reparents the emitter.
            if(_keyState >= 0) {
                float speed = 0;
                // When several buttons are held, the order of checks decides: ONCE beats SLOW, and
                // SLOW beats RAPID.
                if (inputService.GetButton((int)Input.InputButton.WIPERS_ONCE))
                {
                    SetSwitch(AudioConstants.Switch.Wiper_Washer_Velocity_1, vehicleService.MainVehicle.Model3D);
                    speed = 1;
                }
                else if (inputService.GetButton((int)Input.InputButton.WIPERS_SLOW))
                {
                    SetSwitch(AudioConstants.Switch.Wiper_Washer_Velocity_2, vehicleService.MainVehicle.Model3D);
                    speed = 1.5f;
                }
                else if (inputService.GetButton((int)Input.InputButton.WIPERS_RAPID))
                {
                    SetSwitch(AudioConstants.Switch.Wiper_Washer_Velocity_3, vehicleService.MainVehicle.Model3D);
                    speed = 2;
                }
                // A speed of 0 means no wiper button is held, so any playing sweep is stopped and
                // not replaced.
                if (speed != 0)
                {
                    // Stops the old loop before starting the new one, so a speed change never runs
                    // two loops at once.
                    StopAllCoroutines();
                    StartCoroutine(Co_PlayEvent(speed));
                }
                else
                {
                    if(ObjectUtil.IsNotNull(wiperSound))
                    {
                        StopAllCoroutines();
                        StopEvent(wiperSound);
                        wiperSound = null;
                    }
                }
            }
            else {
                OnStopAudio();
            }
        }

        private IEnumerator Co_PlayEvent(float speed) {
            StopSound();
            wiperSound = PlayEvent(AudioConstants.Event.Wiper_Washer_On, vehicleService.MainVehicle.Model3D);
            // speed never changes inside the loop, so it repeats until StopAllCoroutines ends it.
            // For example, SLOW at 1.5 replays every 4.05 / 1.5 = 2.7 s, and RAPID every 2.025 s.
            while (speed != 0) {
                yield return new WaitForSeconds(duration / speed);
                // Stops the previous instance before each replay, so only one sweep sound is
                // alive.
                StopSound();
                wiperSound = PlayEvent(AudioConstants.Event.Wiper_Washer_On, vehicleService.MainVehicle.Model3D);
            }
            StopSound();
        }

        private void IsWorking(DataBusObject obj) {
            // Stored before the check so that CheckInputAndChangeWiperStatus sees the new key
            // state.
            _keyState = (int)obj.Value;
            if ((int)obj.Value == -1) {
                StopSound();
                StopAllCoroutines();
            }
            else {
                CheckInputAndChangeWiperStatus();
            }
        }
        

        private void StopSound() {
            StopEvent(ref wiperSound);
        }

        protected override void FinalizeManager() {
            // Setting the key state to 0 before teardown means any callback arriving during
            // unsubscription does not take the OnStopAudio path.
            _keyState = 0;
            StopAllCoroutines();
            StopSound();
            inputService.UnsubscribeButtonReleased(OnWiperInputChanged, (int)Input.InputButton.WIPERS_ONCE);
            inputService.UnsubscribeButtonReleased(OnWiperInputChanged, (int)Input.InputButton.WIPERS_SLOW);
            inputService.UnsubscribeButtonReleased(OnWiperInputChanged, (int)Input.InputButton.WIPERS_RAPID);
            inputService.UnsubscribeButtonPressed(OnWiperInputChanged, (int)Input.InputButton.WIPERS_ONCE);
            inputService.UnsubscribeButtonPressed(OnWiperInputChanged, (int)Input.InputButton.WIPERS_SLOW);
            inputService.UnsubscribeButtonPressed(OnWiperInputChanged, (int)Input.InputButton.WIPERS_RAPID);
            _databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IsWorking);
            if (ObjectUtil.IsNotNull(vehicleService)) {
                vehicleService.OnStartSpawn -= OnStopAudio;
            }
            base.FinalizeManager();
        }
    }
}
