/*
 * Pairs a switch or state group with one of its values; both are fixed at construction.
 */
namespace TellaDor.Services.Audio
{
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
