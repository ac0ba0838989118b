/*
 * Wraps the name of an audio event or parameter; the name is fixed at construction.
 */
namespace TellaDor.Services.Audio
{
    public class AudioID
    {
        public AudioID(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
