/*
 * XML-mapped record for one dumper subcycle, covering load, time, distance, slope, gear, rpm,
 * brake temperature, speed and error counts. Every value is kept as the string read from its
 * element, so malformed numbers are not caught here. ToString flattens the whole record into one
 * line for logs.
 */
namespace TellaDor.Serialization
{
    using System.Xml.Serialization;

    public class DumperSubcycle
    {
        [XmlElement("TYPE")]
        public string Type { get; set; }

        [XmlElement("LOAD")]
        public string Load { get; set; }

        /// <summary>
        /// Maps to LOAD_PERCENT, while LoadSubcycle reads the same property name from PERCENT_LOAD;
        /// element names must match per class.
        /// </summary>
        [XmlElement("LOAD_PERCENT")]
        public string PercentLoad { get; set; }

        [XmlElement("TIME")]
        public string Time { get; set; }

        [XmlElement("ACCUL_TIME")]
        public string AcculTime { get; set; }

        /// <summary>
        /// ToString prints this value under the label TravelTime, not Distance.
        /// </summary>
        [XmlElement("DISTANCE")]
        public string Distance { get; set; }

        [XmlElement("AVG_ASCENT_SLOPE_PERCENT")]
        public string AVGAscentSlopePercent { get; set; }

        [XmlElement("AVG_DESCENT_SLOPE_PERCENT")]
        public string AVGDescentSlopePercent { get; set; }

        [XmlElement("AVG_RETARDER_PERCENT")]
        public string AVGRetarderPercent { get; set; }

        [XmlElement("ARC")]
        public string ARC { get; set; }

        [XmlElement("AVG_GEAR")]
        public string AVGGear { get; set; }

        [XmlElement("AVG_RPMS")]
        public string AVGRpms { get; set; }

        [XmlElement("AVG_BRAKE_TEMP")]
        public string AVGBrakeTemp { get; set; }

        [XmlElement("MAX_BRAKE_TEMP")]
        public string MaxBrakeTemp { get; set; }

        [XmlElement("AVG_SPEED")]
        public string AVGSpeed { get; set; }

        [XmlElement("MAX_SPEED")]
        public string MaxSpeed { get; set; }

        [XmlElement("SECURITY_ERRORS")]
        public string SecurityErrors { get; set; }

        [XmlElement("EFFICIENCY_ERRORS")]
        public string EfficiencyErrors { get; set; }

        /// <summary>
        /// Plain concatenation, so a null property prints as empty text; for example, a null Type
        /// gives "[DumperSubcycle: Type=, Load=...".
        /// </summary>
        public override string ToString()
        {
            return
                        "[DumperSubcycle: Type=" + Type +
                        ", Load=" + Load +
                        ", PercentLoad=" + PercentLoad +
                        ", Time=" + Time +
                        ", AcculTime=" + AcculTime +
                        ", TravelTime=" + Distance +
                        ", AVGAscentSlopePercent=" + AVGAscentSlopePercent +
                        ", AVGDescentSlopePercent=" + AVGDescentSlopePercent +
                        ", AVGRetarderPercent=" + AVGRetarderPercent +
                        ", ARC=" + ARC +
                        ", AVGGear=" + AVGGear +
                        ", AVGRpms=" + AVGRpms +
                        ", AVGBrakeTemp=" + AVGBrakeTemp +
                        ", MaxBrakeTemp=" + MaxBrakeTemp +
                        ", AVGSpeed=" + AVGSpeed +
                        ", MaxSpeed=" + MaxSpeed +
                        ", SecurityErrors=" + SecurityErrors +
                        ", EfficiencyErrors=" + EfficiencyErrors +
                        "]";
        }
    }
}
