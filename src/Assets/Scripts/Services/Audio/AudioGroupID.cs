namespace TellaDor.Services.Audio
{
    /// <summary>A value of a switch group or of a state group of the audio project: the group's name and the value's.</summary>
    public class AudioGroupID
    {
        public AudioGroupID(string groupName, string name)
        {
            GroupName = groupName;
            Name = name;
        }

        public string GroupName { get; }

        public string Name { get; }
    }
}
