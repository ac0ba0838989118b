// Stand-in for Unity's audio module: sources keep their clip, settings and play state against game time; no sound is made.
namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public class AudioClip : Object
    {
        int samples, frequency;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        internal static AudioClip Create(string name, int lengthSamples, int frequency) => new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => Create(name, lengthSamples, frequency);
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        // Playing from Play until Stop, or until a non-looping clip of known length has run out.
        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (!isActiveAndEnabled) return playing = false;
                if (loop || clip == null || clip.length <= 0f || Time.time - startedAt < clip.length) return true;
                return playing = false;
            }
        }

        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
    }
}
