/*
 * Maps a dumper cycle XML element: its ID and two nested subcycle elements of the same type, one
 * for loading and one for unloading. ToString embeds each subcycle's own ToString, which is blank
 * when that subcycle is absent.
 */
namespace TellaDor.Serialization
{
    using System.Xml.Serialization;

    public class DumperCycle
    {
        [XmlElement("ID")]
        public string Id { get; set; }

        [XmlElement("DUMPER_LOAD_SUBCYCLE")]
        public DumperSubcycle DumperLoadSubcycle { get; set; }

        [XmlElement("DUMPER_UNLOAD_SUBCYCLE")]
        public DumperSubcycle DumperUnloadSubcycle { get; set; }

        public override string ToString()
        {
            return "[DumperCycle: Id=" + Id +
                ", DumperLoadSubcycle=" + DumperLoadSubcycle +
                ", DumperUnloadSubcycle=" + DumperUnloadSubcycle +
                "]";
        }
    }
}
