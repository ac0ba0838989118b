/*
 * An id and its description, read from the attributes of a results value element.
 */
using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    [Serializable]
    public class ResultsParamValue
    {
        [XmlAttribute("id")]
        public string Id;

        [XmlAttribute("description")]
        public string Description;
    }
}
