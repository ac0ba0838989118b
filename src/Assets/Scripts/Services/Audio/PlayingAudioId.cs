/*
 * Handle for one play of an event on a source; the audio service honours only the latest handle
 * per source.
 */
using UnityEngine;

namespace TellaDor.Services.Audio
{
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
