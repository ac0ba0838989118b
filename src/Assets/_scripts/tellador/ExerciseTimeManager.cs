using System;
using Zenject;
using UnityEngine;
using TellaDor.Services;

namespace TellaDor
{
    // Clock of the running exercise: counts the exercise time on the frame loop between InitializeExercise and
    // FinalizeExercise, and reports when the exercise's duration (its SESSION_TIME parameter, in seconds) is up.
    public class ExerciseTimeManager : ITickable
    {
        private const string ExerciseDurationParameter = "SESSION_TIME";

        [Inject] private IContextService _contextService;

        private float _currentTime;
        private float _duration;
        private bool _running;

        public event Action OnExerciseCompleted;

        public void InitializeExercise()
        {
            _currentTime = 0f;
            _duration = GetExerciseDuration();
            _running = true;
        }

        public void FinalizeExercise()
        {
            _running = false;
        }

        // Seconds of exercise time since InitializeExercise
        public float GetCurrentTime()
        {
            return _currentTime;
        }

        public void Tick()
        {
            if (!_running)
            {
                return;
            }

            _currentTime += Time.deltaTime;

            if (_currentTime >= _duration)
            {
                _currentTime = _duration;
                _running = false;
                OnExerciseCompleted?.Invoke();
            }
        }

        private float GetExerciseDuration()
        {
            var parameters = _contextService.OriginalExerciseParameteres;
            string value;
            int seconds;

            if (parameters != null && parameters.TryGetValue(ExerciseDurationParameter, out value)
                && int.TryParse(value, out seconds) && seconds > 0)
            {
                return seconds;
            }

            return BaseExerciseConfiguration.DEFAULT_EXERCISE_DURATION_INT;
        }
    }
}
