/*
 * Maps a ditch's ID and MOVING_MASS XML elements, with the mass read as a double. ToString formats
 * the mass using the current culture.
 */
namespace TellaDor.Serialization
{
    using System.Xml.Serialization;

    public class Ditch
    {
        [XmlElement("ID")]
        public string ID { get; set; }

        [XmlElement("MOVING_MASS")]
        public double MovingMass { get; set; }

        public override string ToString()
        {
            return "[Ditch: ID=" + ID +
                ", MovingMass=" + MovingMass +
                "]";
        }
    }
}
