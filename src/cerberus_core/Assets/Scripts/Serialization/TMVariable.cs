/*
 * A string key and value serialized as KEY and VALUE elements, with a ToString that prints both.
 */
namespace TellaDor.Serialization
{
    using System.Xml.Serialization;

    public class TMVariable
    {
        [XmlElement("KEY")]
        public string Key { get; set; }

        [XmlElement("VALUE")]
        public string Value { get; set; }

        public override string ToString()
        {
            return "[TMVariable: Key=" + Key +
                ", Value=" + Value +
                "]";
        }
    }
}
