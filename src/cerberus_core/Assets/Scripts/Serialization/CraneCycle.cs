/*
 * Maps the child elements of one crane cycle XML element to string properties through
 * XmlSerializer attributes, so even the numeric values stay as text. ToString lists all six
 * properties, and a null one prints as empty.
 */
namespace TellaDor.Serialization
{
    using System.Xml.Serialization;

    public class CraneCycle
    {
        [XmlElement("ID")]
        public string Id { get; set; }

        [XmlElement("LOAD")]
        public string Load { get; set; }

        [XmlElement("LOAD_TRAVEL_TIME")]
        public string LoadTravelTime { get; set; }

        [XmlElement("AVG_RPM")]
        public string AvgRpm { get; set; }

        [XmlElement("AVG_LOAD_PERCENTAGE")]
        public string AvgLoadPercentage { get; set; }

        [XmlElement("AVG_LOAD_HEIGHT")]
        public string AvgLoadHeight { get; set; }

        public override string ToString()
        {
            return "[CraneCycle: Id=" + Id +
                ", Load=" + Load +
                ", LoadTravelTime=" + LoadTravelTime +
                ", AvgRpm=" + AvgRpm +
                ", AvgLoadPercentage=" + AvgLoadPercentage +
                ", AvgLoadHeight=" + AvgLoadHeight +
                "]";
        }
    }
}
