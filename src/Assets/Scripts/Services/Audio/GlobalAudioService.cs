using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Plays the sound events through audio sources. The sounds are the clips of the Audio folder of the streaming
    /// assets, loaded at the global initialization, each named after its event; a clip named "event_value" is the
    /// event's sound while a switch of the game object, or a state, has that value. An event plays on an audio source
    /// of the game object it is posted on (this service's object when there is none), which plays for the clip's length.
    /// An event without a loaded clip plays nothing, with a warning the first time. Game parameter values are kept per
    /// game object (or for all of them) as they are set.
    /// </summary>
    public class GlobalAudioService : MonoBehaviour, IGlobalAudioService
    {
        private const string LogTag = "GlobalAudioService ";
        private const string AudioFolder = "Audio";
        private const float FadeOutTime = 0.5f;

        private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
        private readonly Dictionary<AudioSource, PlayingAudioId> playingEvents = new Dictionary<AudioSource, PlayingAudioId>();
        private readonly Dictionary<AudioSource, float> fadingSources = new Dictionary<AudioSource, float>();
        private readonly Dictionary<GameObject, Dictionary<string, string>> switches = new Dictionary<GameObject, Dictionary<string, string>>();
        private readonly Dictionary<string, string> states = new Dictionary<string, string>();
        private readonly Dictionary<GameObject, Dictionary<string, float>> values = new Dictionary<GameObject, Dictionary<string, float>>();
        private readonly HashSet<string> missingEvents = new HashSet<string>();

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }

        public void GlobalInitialization()
        {
            StartCoroutine(LoadClips());
        }

        private IEnumerator LoadClips()
        {
            string folder = Path.Combine(Application.streamingAssetsPath, AudioFolder);
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            foreach (string file in files)
            {
                AudioType type = GetAudioType(file);
                if (type == AudioType.UNKNOWN)
                {
                    continue;
                }

                using (var request = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip("file://" + file, type))
                {
                    yield return request.SendWebRequest();
                    if (request.isNetworkError)
                    {
                        Debug.LogWarning(LogTag + "Sound " + file + " could not be loaded: " + request.error);
                    }
                    else
                    {
                        clips[Path.GetFileNameWithoutExtension(file)] = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(request);
                    }
                }
            }

            Debug.Log(LogTag + clips.Count + " sounds loaded");
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private static AudioType GetAudioType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": return AudioType.WAV;
                case ".ogg": return AudioType.OGGVORBIS;
                case ".mp3": return AudioType.MPEG;
                default: return AudioType.UNKNOWN;
            }
        }

        public PlayingAudioId PlayEvent(AudioID audioEvent, GameObject gameObject)
        {
            return PlayEvent(audioEvent.Name, gameObject);
        }

        public PlayingAudioId PlayEvent(string eventName, GameObject gameObject)
        {
            GameObject emitter = GetEmitter(gameObject);
            AudioClip clip = GetClip(eventName, emitter);
            if (clip == null)
            {
                if (missingEvents.Add(eventName))
                {
                    Debug.LogWarning(LogTag + "Event " + eventName + " has no sound loaded; it is not played");
                }

                return null;
            }

            AudioSource source = GetFreeSource(emitter);
            var playingId = new PlayingAudioId(eventName, source);
            playingEvents[source] = playingId;
            fadingSources.Remove(source);
            source.clip = clip;
            source.volume = 1f;
            source.loop = false;
            source.Play();
            return playingId;
        }

        public void StopEvent(PlayingAudioId playingId, bool fadeOut = false)
        {
            if (playingId == null || !playingId.Source || !playingEvents.TryGetValue(playingId.Source, out var current) || current != playingId)
            {
                return;
            }

            if (fadeOut && playingId.Source.isPlaying)
            {
                if (!fadingSources.ContainsKey(playingId.Source))
                {
                    fadingSources[playingId.Source] = playingId.Source.volume;
                }

                return;
            }

            fadingSources.Remove(playingId.Source);
            playingId.Source.Stop();
        }

        public void SetSwitch(string switchGroup, string switchValue, GameObject gameObject)
        {
            GameObject emitter = GetEmitter(gameObject);
            if (!switches.TryGetValue(emitter, out var emitterSwitches))
            {
                switches[emitter] = emitterSwitches = new Dictionary<string, string>();
            }

            emitterSwitches[switchGroup] = switchValue;
        }

        public void SetState(string stateGroup, string state)
        {
            states[stateGroup] = state;
        }

        public void SetValue(AudioID parameter, float value, GameObject gameObject = null)
        {
            GameObject emitter = GetEmitter(gameObject);
            if (!values.TryGetValue(emitter, out var emitterValues))
            {
                values[emitter] = emitterValues = new Dictionary<string, float>();
            }

            emitterValues[parameter.Name] = value;
        }

        // A fading source goes down from the volume it had to silence in FadeOutTime, then stops.
        private void Update()
        {
            foreach (AudioSource source in new List<AudioSource>(fadingSources.Keys))
            {
                if (!source || !source.isPlaying)
                {
                    fadingSources.Remove(source);
                    continue;
                }

                source.volume -= fadingSources[source] * Time.deltaTime / FadeOutTime;
                if (source.volume <= 0f)
                {
                    fadingSources.Remove(source);
                    source.Stop();
                }
            }
        }

        private GameObject GetEmitter(GameObject gameObject)
        {
            return gameObject ? gameObject : this.gameObject;
        }

        private AudioClip GetClip(string eventName, GameObject emitter)
        {
            if (switches.TryGetValue(emitter, out var emitterSwitches))
            {
                foreach (string switchValue in emitterSwitches.Values)
                {
                    if (clips.TryGetValue(eventName + "_" + switchValue, out var switchClip))
                    {
                        return switchClip;
                    }
                }
            }

            foreach (string state in states.Values)
            {
                if (clips.TryGetValue(eventName + "_" + state, out var stateClip))
                {
                    return stateClip;
                }
            }

            return clips.TryGetValue(eventName, out var clip) ? clip : null;
        }

        // A source of this service on the emitter that has ended its event, or a new one.
        private AudioSource GetFreeSource(GameObject emitter)
        {
            foreach (AudioSource source in emitter.GetComponents<AudioSource>())
            {
                if (playingEvents.ContainsKey(source) && !source.isPlaying)
                {
                    return source;
                }
            }

            return emitter.AddComponent<AudioSource>();
        }
    }
}
