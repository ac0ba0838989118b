/*
 * Drives replay playback controls: play and pause buttons, a position slider, and a "current /
 * total" time label formatted by TimeUtils. Play starts the replay from the slider value and swaps
 * the buttons. It also starts a coroutine that refreshes the label and slider once a second while
 * the service reports IsPlaying. Dragging the slider rewinds and stops playback, and clicking it
 * pauses. Replay progress events move the slider and stop playback. Events are subscribed in
 * InitializeComponent and removed in OnDisable.
 */
using TellaDor.Services;
using System.Collections;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_Replay : AbstractHComponent
    {
        HDES_Replay replayDescriptor = null;

        [Inject]
        private ISceneReplayService _sceneReplayService;

        #region - - - - - - Interface implementation - - - - - -

        /// <summary>
        /// Returns the runtime type's full name, such as "TellaDor.HUD.HCOM_Replay", or a
        /// subclass's name when the object is a subclass.
        /// </summary>
        public override string ComponentID
        {
            get
            {
                return this.GetType().ToString();
            }
        }

        public override void ShowComponent(object screenData) { }

        #endregion

        /// <summary>
        /// Starts in the stopped state with play visible, and fills the label before any event can
        /// fire.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            replayDescriptor = (HDES_Replay)descriptor;

            replayDescriptor.playButton.gameObject.SetActive(true);
            replayDescriptor.pauseButton.gameObject.SetActive(false);

            RefreshTime();

            _sceneReplayService.OnReplayProgress += HandleOnSceneReplayProgress;
            replayDescriptor.slider.OnChangeValue += OnChangeValueSlider;
            replayDescriptor.slider.OnClick += HandleOnClick;
            replayDescriptor.playButton.OnClickButton += OnClickPlayButton;
            replayDescriptor.pauseButton.OnClickButton += OnClickPauseButton;
        }

        private void HandleOnSceneReplayProgress(float replayIndex)
        {
            // The slider is positioned through normalizedValue, then the label is refreshed from
            // the slider-position mapping and the buttons are reset to stopped.
            replayDescriptor.slider.normalizedValue = replayIndex;
            RefreshTimePositionSlider();
            OnClickPauseButton();
        }

        private void OnChangeValueSlider()
        {
            // The slider value is passed to the service as the rewind target, and playback is then
            // stopped.
            _sceneReplayService.RewindToIndex(replayDescriptor.slider.value);
            RefreshTimePositionSlider();
            OnClickPauseButton();
        }

        private void RefreshTimePositionSlider()
        {
            // Unlike RefreshTime, the current time here comes from
            // GetRealTimeCurrentPositionSlider applied to CurrentReplayNormalized, not from
            // CurrentReplayTime.
            replayDescriptor.replayTime.text = TimeUtils.GetTimeAsMMSString(_sceneReplayService.GetRealTimeCurrentPositionSlider(_sceneReplayService.CurrentReplayNormalized)) + " / " + TimeUtils.GetTimeAsMMSString(_sceneReplayService.LastReplayTime);
        }

        private void HandleOnClick()
        {
            // StartCoroutine runs the loop up to its first yield at once, so while still playing
            // the label refreshes before PauseReplay; the loop then ends at its next check.
            StartCoroutine(UpdateTime());
            _sceneReplayService.PauseReplay();
        }

        private void OnClickPlayButton()
        {
            // The replay is started before the coroutine, so IsPlaying can already be true when
            // the loop first checks it.
            _sceneReplayService.StartReplay(replayDescriptor.slider.value);
            replayDescriptor.playButton.gameObject.SetActive(false);
            replayDescriptor.pauseButton.gameObject.SetActive(true);
            StartCoroutine(UpdateTime());
        }

        private void OnClickPauseButton()
        {
            _sceneReplayService.StopReplay();
            replayDescriptor.playButton.gameObject.SetActive(true);
            replayDescriptor.pauseButton.gameObject.SetActive(false);
        }

        IEnumerator UpdateTime()
        {
            // A single WaitForSeconds is reused for every iteration.
            var waitForSeconds = new WaitForSeconds(1);
            while (_sceneReplayService.IsPlaying)
            {
                RefreshTime();
                replayDescriptor.slider.value = _sceneReplayService.CurrentReplayNormalized;
                yield return waitForSeconds;
            }
        }

        private void RefreshTime()
        {
            replayDescriptor.replayTime.text = TimeUtils.GetTimeAsMMSString(_sceneReplayService.CurrentReplayTime) + " / " + TimeUtils.GetTimeAsMMSString(_sceneReplayService.LastReplayTime);
        }

        private void OnDisable()
        {
            replayDescriptor.slider.OnChangeValue -= OnChangeValueSlider;
            replayDescriptor.playButton.OnClickButton -= OnClickPlayButton;
            replayDescriptor.slider.OnClick -= HandleOnClick;
            replayDescriptor.pauseButton.OnClickButton -= OnClickPauseButton;
            
            // Only the service is null-checked; the descriptor members are used directly.
            if(_sceneReplayService != null)
            {
                _sceneReplayService.OnReplayProgress -= HandleOnSceneReplayProgress;
            }
        }

    }
}
