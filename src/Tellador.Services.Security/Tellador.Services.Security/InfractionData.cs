/*
 * Holds an infraction identifier and its points, both read as text from ID and POINTS XML
 * elements.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    public class InfractionData
    {
        [XmlElement("ID")]
        public string ID { get; set; }
        [XmlElement("POINTS")]
        public string Points { get; set; }

        public override string ToString()
        {
            return "[Infraction: ID=" + ID + ", POINTS=" + Points + "]";
        }
    }
}
