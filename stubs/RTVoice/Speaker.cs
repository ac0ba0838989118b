// Stand-in for RT-Voice (Crosstales text-to-speech): the speaker takes a text, tells that it starts speaking it (and
// logs it: there is no voice), and tells that it has spoken it once the time that it takes to say its words at the
// rate has passed on the frame loop. A new speech silences the one being spoken. The system voices are the ones
// added to Voices; a machine without a speech engine has none.
using System.Collections.Generic;
using System.Linq;
using Crosstales.RTVoice.Model;
using UnityEngine;

namespace Crosstales.RTVoice
{
    public delegate void SpeakStart(Wrapper wrapper);

    public delegate void SpeakComplete(Wrapper wrapper);

    public static class Speaker
    {
        const float WordsPerSecond = 2.5f;

        static Runner runner;

        public static event SpeakStart OnSpeakStart;
        public static event SpeakComplete OnSpeakComplete;

        public static readonly List<Voice> Voices = new List<Voice>();

        public static bool isSpeaking => runner != null && runner.current != null;

        public static List<Voice> VoicesForCulture(string culture, bool isExact = false) =>
            Voices.Where(v => isExact ? v.Culture == culture : v.Culture.ToLowerInvariant().StartsWith(culture.ToLowerInvariant())).ToList();

        public static string Speak(string text, AudioSource source = null, Voice voice = null, bool speakImmediately = true, float rate = 1f)
        {
            Silence();
            if (runner == null)
            {
                var go = new GameObject("RT-Voice Speaker");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            var wrapper = new Wrapper(text, source, voice, speakImmediately, Mathf.Clamp(rate, 0.01f, 3f));
            int words = string.IsNullOrWhiteSpace(text) ? 0 : text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries).Length;
            runner.current = wrapper;
            runner.remaining = words / (WordsPerSecond * wrapper.Rate);
            Debug.Log($"Speaker: \"{text}\"" + (voice != null ? $" ({voice})" : ""));
            OnSpeakStart?.Invoke(wrapper);
            return wrapper.Uid;
        }

        public static void Silence()
        {
            if (runner != null) runner.current = null;
        }

        internal static void Complete(Wrapper wrapper) => OnSpeakComplete?.Invoke(wrapper);

        class Runner : MonoBehaviour
        {
            internal Wrapper current;
            internal float remaining;

            void Update()
            {
                if (current == null) return;
                remaining -= Time.deltaTime;
                if (remaining > 0f) return;
                var done = current;
                current = null;
                Complete(done);
            }
        }
    }
}
