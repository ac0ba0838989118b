/*
 * Sounds a crane overload alarm from the hook cargo controller's load percentage, with one
 * AudioSource for the 85 percent level and another for 100 percent. Setup takes the hook cargo
 * controller and the engine from the crane config service, either at once or after the service
 * reports ready. Each update maps the load to an alarm level and forces the level off when the
 * engine is not working. PlayAlarm runs only when the level differs from the previous one, so
 * sources start or stop on transitions rather than on every frame.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class CraneOverloadAudioManager : BaseAudioManager
    {
        [SerializeField] private AudioSource _100AudioSource;
        [SerializeField] private AudioSource _85AudioSource;

        [Inject] private ICraneConfigService craneConfigService;

        private IHookCargoController _hookCargoController;
        private IEngine _engine;
        private AlarmLevel _previousAlarmLevel;

        protected override void InitManager()
        {
            if (craneConfigService.IsServiceReady)
            {
                SubscribeToHookCargoController();
            }
            else
            {
                craneConfigService.OnServiceReady += OnCraneConfigServiceReady;
            }

            _100AudioSource.enabled = true;
            _85AudioSource.enabled = true;
        }

        protected override void FinalizeManager()
        {
            StopAllAudioSources();

            _100AudioSource.enabled = false;
            _85AudioSource.enabled = false;
        }

        private void OnCraneConfigServiceReady(IService service)
        {
            craneConfigService.OnServiceReady -= OnCraneConfigServiceReady;
            SubscribeToHookCargoController();
        }

        private void SubscribeToHookCargoController()
        {
            _hookCargoController = craneConfigService.HookCargoController;
            _engine = craneConfigService.Engine;
        }

        protected override void UpdateManager()
        {
            // The controller and the engine are assigned together, so this check also keeps
            // _engine from being read before setup.
            if (_hookCargoController == null)
            {
                return;
            }

            var load = _hookCargoController.CurrentLoadPercent;
            // Later checks overwrite earlier ones, so the highest threshold reached wins: 50 gives
            // ALARM_OFF, 90 gives ALARM_85, and 100 or more gives ALARM_100.
            var alarmLevel = AlarmLevel.NONE;

            if (load < 85f)
            {
                alarmLevel = AlarmLevel.ALARM_OFF;
            }

            if (load >= 85f)
            {
                alarmLevel = AlarmLevel.ALARM_85;
            }

            if (load >= 100f)
            {
                alarmLevel = AlarmLevel.ALARM_100;
            }

            // The engine state overrides the load, so an overloaded hook stays silent while the
            // engine is off.
            if (!_engine.IsWorking())
            {
                alarmLevel = AlarmLevel.ALARM_OFF;
            }

            if (alarmLevel != _previousAlarmLevel)
            {
                _previousAlarmLevel = alarmLevel;
                PlayAlarm(alarmLevel);
            }
        }

        private void PlayAlarm(AlarmLevel alarmLevel)
        {
            switch (alarmLevel)
            {
                case AlarmLevel.NONE:
                    StopAllAudioSources();
                    break;

                case AlarmLevel.ALARM_OFF:
                    StopAllAudioSources();
                    break;

                case AlarmLevel.ALARM_85:
                    PlayAudioSorurce(_85AudioSource);
                    break;

                case AlarmLevel.ALARM_100:
                    PlayAudioSorurce(_100AudioSource);
                    break;
            }
        }

        /// <summary>
        /// If the requested source is already sounding, nothing changes. Otherwise both sources are
        /// stopped first, so a rise from 85 to 100 percent swaps one looping alarm for the other.
        /// </summary>
        private void PlayAudioSorurce(AudioSource targetAudioSource)
        {
            //if it is playing return
            if (targetAudioSource.isPlaying)
            {
                return;
            }

            //Otherwise don't double audio
            StopAllAudioSources();
            targetAudioSource.loop = true;
            targetAudioSource.Play();
        }

        /// <summary>
        /// Looping is turned off before Stop, so a stopped source stays non-looping until
        /// PlayAudioSorurce sets it again.
        /// </summary>
        private void StopAllAudioSources()
        {
            if (_100AudioSource.isPlaying)
            {
                _100AudioSource.loop = false;
                _100AudioSource.Stop();
            }

            if (_85AudioSource.isPlaying)
            {
                _85AudioSource.loop = false;
                _85AudioSource.Stop();
            }
        }
    }
}
