namespace TellaDor.Services.Audio
{
    /// <summary>A sound event or a game parameter of the audio project, by its name.</summary>
    public class AudioID
    {
        public AudioID(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
