using System;
using Zenject;
using UnityEngine;
using TellaDor.Configuration;

namespace TellaDor
{
    // Clock of the trainee's session, which spans the exercises done in it: counts the session time on the frame loop
    // between InitializeSession and FinalizeSession, and reports when the configured session duration
    // (Configuration_SessionTime, in seconds) is up. A session with no duration configured has no time limit.
    public class SessionTimeManager : ITickable
    {
        private const string SessionDurationKey = "Configuration_SessionTime";

        [Inject] private IConfiguration _configuration;

        private float _sessionTime;
        private float _duration;
        private bool _running;

        public event Action OnSessionTimeCompleted;
        public event Action OnSessionStarted;

        public void InitializeSession()
        {
            _sessionTime = 0f;
            _duration = GetSessionDuration();
            _running = true;
            OnSessionStarted?.Invoke();
        }

        public void FinalizeSession()
        {
            _running = false;
        }

        public void Tick()
        {
            if (!_running)
            {
                return;
            }

            _sessionTime += Time.deltaTime;

            if (_duration > 0f && _sessionTime >= _duration)
            {
                _running = false;
                OnSessionTimeCompleted?.Invoke();
            }
        }

        private float GetSessionDuration()
        {
            int seconds;

            if (_configuration.TryGetValue(SessionDurationKey, out seconds))
            {
                return seconds;
            }

            return 0f;
        }
    }
}
