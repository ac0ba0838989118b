// Stand-in for RT-Voice (Crosstales text-to-speech): the models of a voice and of a speech request.
namespace Crosstales.RTVoice.Model
{
    public class Voice
    {
        public Voice(string name, string culture)
        {
            Name = name;
            Culture = culture;
        }

        public string Name { get; }
        public string Culture { get; }

        public override string ToString() => $"{Name} ({Culture})";
    }

    public class Wrapper
    {
        static int next;

        public Wrapper(string text, UnityEngine.AudioSource source, Voice voice, bool speakImmediately, float rate)
        {
            // Uids here count up from "1", where RT-Voice gives each wrapper a new GUID string.
            Uid = (++next).ToString();
            Text = text;
            Source = source;
            Voice = voice;
            SpeakImmediately = speakImmediately;
            Rate = rate;
        }

        public string Uid { get; }
        public string Text { get; }
        public UnityEngine.AudioSource Source { get; }
        public Voice Voice { get; }
        public bool SpeakImmediately { get; }
        public float Rate { get; }
    }
}
