/*
 * One timed entry of a goal's repetitions, serialized as TIME and TYPE elements; ToString prints
 * both, the time in the current culture's number format.
 */
namespace TellaDor.Serialization
{
    using System.Xml.Serialization;

    public class RepetitionsTimes
    {
        [XmlElement("TIME")]
        public float Time { get; set; }

        [XmlElement("TYPE")]
        public string Type { get; set; }

        public override string ToString()
        {
            return "[RepetitionsTimes: Time=" + Time +
                ", Type=" + Type +
                "]";
        }
    }
}
