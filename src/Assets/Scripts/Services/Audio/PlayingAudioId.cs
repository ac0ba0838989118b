using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>A sound event being played: the event and the audio source that plays it.</summary>
    public class PlayingAudioId
    {
        public PlayingAudioId(string eventName, AudioSource source)
        {
            EventName = eventName;
            Source = source;
        }

        public string EventName { get; }

        public AudioSource Source { get; }
    }
}
