/*
 * The contract for the audio service: play sound events and stop them through the returned handle,
 * and set per-object switches, global states and per-object parameter values that choose and shape
 * clips.
 */
using UnityEngine;

namespace TellaDor.Services.Audio
{
    public interface IGlobalAudioService : IGlobalService
    {
        PlayingAudioId PlayEvent(string eventName, GameObject gameObject);

        PlayingAudioId PlayEvent(AudioID audioEvent, GameObject gameObject);

        void StopEvent(PlayingAudioId playingId, bool fadeOut = false);

        void SetSwitch(string switchGroup, string switchValue, GameObject gameObject);

        void SetState(string stateGroup, string state);

        void SetValue(AudioID parameter, float value, GameObject gameObject = null);
    }
}
