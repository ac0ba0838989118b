/*
 * Plays named sound events using audio files loaded at start from the Audio folder under streaming
 * assets, keyed by file name without extension. GlobalInitialization starts the load, and the
 * service reports ready once every request has ended. PlayEvent picks a clip by the emitter's
 * switch values, then the global states, then the bare name. It plays the clip on a reusable
 * AudioSource on that emitter and returns the handle that StopEvent needs. Each frame, Update maps
 * per-object parameter values onto volume and pitch through the Shapes.txt shapes, and runs
 * fade-outs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Audio
{
    public class GlobalAudioService : MonoBehaviour, IGlobalAudioService
    {
        private const string LogTag = "GlobalAudioService ";
        private const string AudioFolder = "Audio";
        private const string ShapesFile = "Shapes.txt";
        private const float FadeOutTime = 0.5f;

        /// <summary>
        /// When two files share a base name with different extensions, the one read later
        /// overwrites the earlier, following Directory.GetFiles order.
        /// </summary>
        private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Holds the latest handle for each source. A source stays here after its event ends, so
        /// GetFreeSource can recognise it and reuse it.
        /// </summary>
        private readonly Dictionary<AudioSource, PlayingAudioId> playingEvents = new Dictionary<AudioSource, PlayingAudioId>();
        /// <summary>
        /// The value is the volume when the fade began, which makes the fade take FadeOutTime
        /// whatever that volume was.
        /// </summary>
        private readonly Dictionary<AudioSource, float> fadingSources = new Dictionary<AudioSource, float>();
        private readonly Dictionary<GameObject, Dictionary<string, string>> switches = new Dictionary<GameObject, Dictionary<string, string>>();
        private readonly Dictionary<string, string> states = new Dictionary<string, string>();
        private readonly Dictionary<GameObject, Dictionary<string, float>> values = new Dictionary<GameObject, Dictionary<string, float>>();
        /// <summary>
        /// Lets a missing event be warned about only once.
        /// </summary>
        private readonly HashSet<string> missingEvents = new HashSet<string>();
        private readonly HashSet<string> loopingEvents = new HashSet<string>();
        /// <summary>
        /// Shapes are applied in file order, so a later line for the same property and event
        /// overrides an earlier one.
        /// </summary>
        private readonly List<(string parameter, string property, float min, float max, string audioEvent)> parameterShapes = new List<(string, string, float, float, string)>();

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
            // Without the folder, no sounds load, but the service still reports ready with 0
            // sounds.
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            LoadShapes(Path.Combine(folder, ShapesFile));
            // The requests run side by side; the clips are taken once they have all ended
            var requests = new List<(string file, UnityEngine.Networking.UnityWebRequest request, AsyncOperation operation)>();
            foreach (string file in files)
            {
                AudioType type = GetAudioType(file);
                // Files with other extensions are skipped, so Shapes.txt itself is never requested
                // as audio.
                if (type == AudioType.UNKNOWN)
                {
                    continue;
                }

                var request = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip("file://" + file, type);
                requests.Add((file, request, request.SendWebRequest()));
            }

            foreach (var (file, request, operation) in requests)
            {
                // Every request was already sent, so waiting on them in turn takes about as long
                // as the slowest one.
                while (!operation.isDone)
                {
                    yield return null;
                }

                // A failed file is logged and leaves no clip, so a later PlayEvent for it returns
                // null.
                if (request.isNetworkError)
                {
                    Debug.LogWarning(LogTag + "Sound " + file + " could not be loaded: " + request.error);
                }
                else
                {
                    clips[Path.GetFileNameWithoutExtension(file)] = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(request);
                }

                request.Dispose();
            }

            Debug.Log(LogTag + clips.Count + " sounds loaded");
            // Until this point clips is empty. PlayEvent then returns null and marks the event as
            // missing, so its warning is not repeated after loading.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        // Lines "loop <event>" and "<parameter> volume|pitch <at 0> <at 1> [event]" (the event that the shape is of; all
        // events without one); # starts a comment.
        private void LoadShapes(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }

            foreach (string line in File.ReadAllLines(file))
            {
                // Text after # is dropped and the rest is split on whitespace. For example, "Rpm
                // pitch 0.8 1.5 Motor_On # engine" gives five words, which makes a shape for
                // Motor_On only.
                string[] words = line.Split('#')[0].Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "loop")
                {
                    loopingEvents.Add(words[1]);
                }
                else if ((words.Length == 4 || words.Length == 5) && (words[1] == "volume" || words[1] == "pitch"))
                {
                    // The invariant culture makes "0.5" parse the same way in any locale. A number
                    // that fails to parse throws, which ends the loading coroutine before it
                    // reports ready.
                    parameterShapes.Add((words[0], words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[3], System.Globalization.CultureInfo.InvariantCulture), words.Length == 5 ? words[4] : null));
                }
                else if (words.Length > 0)
                {
                    // Blank and comment-only lines produce no words and are skipped without a
                    // warning.
                    Debug.LogWarning(LogTag + "Shape not understood: " + line);
                }
            }
        }

        private static AudioType GetAudioType(string file)
        {
            // The extension is lowercased first, so ".WAV" also maps to WAV.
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
            // A null or destroyed game object makes the service's own object the emitter.
            GameObject emitter = GetEmitter(gameObject);
            AudioClip clip = GetClip(eventName, emitter);
            if (clip == null)
            {
                // HashSet.Add returns false for a name already present, which keeps the warning to
                // once per event.
                if (missingEvents.Add(eventName))
                {
                    Debug.LogWarning(LogTag + "Event " + eventName + " has no sound loaded; it is not played");
                }

                return null;
            }

            AudioSource source = GetFreeSource(emitter);
            var playingId = new PlayingAudioId(eventName, source);
            // Replacing the handle here makes any older handle for this source stale, so StopEvent
            // ignores it.
            playingEvents[source] = playingId;
            // Cancels any fade on the reused source, and the volume and pitch reset to 1 below;
            // shapes change them from the next Update.
            fadingSources.Remove(source);
            source.clip = clip;
            source.volume = 1f;
            source.pitch = 1f;
            source.loop = loopingEvents.Contains(eventName);
            source.Play();
            return playingId;
        }

        public void StopEvent(PlayingAudioId playingId, bool fadeOut = false)
        {
            // Ignores null handles, destroyed sources and handles replaced by a later PlayEvent on
            // the same source.
            if (playingId == null || !playingId.Source || !playingEvents.TryGetValue(playingId.Source, out var current) || current != playingId)
            {
                return;
            }

            // A source that has already stopped is stopped at once. A repeated fade request keeps
            // the first starting volume.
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
            // States are global and keep one value per group, replacing any earlier one.
            states[stateGroup] = state;
        }

        public void SetValue(AudioID parameter, float value, GameObject gameObject = null)
        {
            // Values stored on the service's own object, for example with a null game object,
            // serve as a fallback for every source (see ApplyShapes).
            GameObject emitter = GetEmitter(gameObject);
            if (!values.TryGetValue(emitter, out var emitterValues))
            {
                values[emitter] = emitterValues = new Dictionary<string, float>();
            }

            emitterValues[parameter.Name] = value;
        }

        // A playing event takes the volume and pitch that its game object's parameters give; a fading source goes down
        // from the volume it had to silence in FadeOutTime, then stops.
        private void Update()
        {
            foreach (var playing in playingEvents)
            {
                // Sources that are fading skip the shapes, so a shape cannot undo the fade.
                if (playing.Key && playing.Key.isPlaying && !fadingSources.ContainsKey(playing.Key))
                {
                    ApplyShapes(playing.Key, playing.Value.EventName);
                }
            }

            // Iterates over a copy of the keys because entries are removed inside the loop.
            foreach (AudioSource source in new List<AudioSource>(fadingSources.Keys))
            {
                if (!source || !source.isPlaying)
                {
                    fadingSources.Remove(source);
                    continue;
                }

                // For example, a fade starting at volume 0.8 with FadeOutTime 0.5 drops 1.6 per
                // second and reaches 0 after 0.5 s.
                source.volume -= fadingSources[source] * Time.deltaTime / FadeOutTime;
                if (source.volume <= 0f)
                {
                    fadingSources.Remove(source);
                    source.Stop();
                }
            }
        }

        private void ApplyShapes(AudioSource source, string eventName)
        {
            foreach (var (parameter, property, min, max, audioEvent) in parameterShapes)
            {
                // A shape applies when it names no event or names this one. Its value comes from
                // the source's game object first, then from the service's own object; with
                // neither, the shape is skipped.
                if ((audioEvent != null && audioEvent != eventName) || !TryGetValue(source.gameObject, parameter, out float value) && !TryGetValue(gameObject, parameter, out value))
                {
                    continue;
                }

                // Lerp clamps the value to 0..1. With min 0.2 and max 1, a value of 0.5 gives 0.6,
                // and a value of 3 gives 1.
                float shaped = Mathf.Lerp(min, max, value);
                if (property == "volume")
                {
                    source.volume = shaped;
                }
                else
                {
                    source.pitch = shaped;
                }
            }
        }

        private bool TryGetValue(GameObject emitter, string parameter, out float value)
        {
            value = 0f;
            return values.TryGetValue(emitter, out var emitterValues) && emitterValues.TryGetValue(parameter, out value);
        }

        private GameObject GetEmitter(GameObject gameObject)
        {
            return gameObject ? gameObject : this.gameObject;
        }

        private AudioClip GetClip(string eventName, GameObject emitter)
        {
            // When an emitter has switches in several groups, the first value that has a matching
            // clip wins, in dictionary enumeration order.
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

            // States are global, and they are tried only after every switch value on the emitter.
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
                // Only sources this service has used, and that are not playing, are reused; other
                // AudioSources on the emitter are left alone. A looping source keeps playing until
                // stopped, so it is not reused before that.
                if (playingEvents.ContainsKey(source) && !source.isPlaying)
                {
                    return source;
                }
            }

            return emitter.AddComponent<AudioSource>();
        }
    }
}
