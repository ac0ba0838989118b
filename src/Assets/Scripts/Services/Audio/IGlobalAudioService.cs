using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Plays the sound events of the audio project on game objects, and sets the switches, states and game parameters
    /// that choose and shape their sounds.
    /// </summary>
    public interface IGlobalAudioService : IGlobalService
    {
        /// <summary>Plays the event on the game object (on no object in particular when null); null when it cannot be played.</summary>
        PlayingAudioId PlayEvent(string eventName, GameObject gameObject);

        PlayingAudioId PlayEvent(AudioID audioEvent, GameObject gameObject);

        /// <summary>Stops the event that PlayEvent returned, at once or fading out; a null id or an event that has ended is ignored.</summary>
        void StopEvent(PlayingAudioId playingId, bool fadeOut = false);

        void SetSwitch(string switchGroup, string switchValue, GameObject gameObject);

        void SetState(string stateGroup, string state);

        /// <summary>Sets a game parameter on the game object, or for every object when it is null.</summary>
        void SetValue(AudioID parameter, float value, GameObject gameObject = null);
    }
}
