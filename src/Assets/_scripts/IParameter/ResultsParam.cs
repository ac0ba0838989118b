/*
 * One results parameter read from XML attributes, plus a list of value elements.
 * GetDescriptionById returns the description of the first value whose id matches. When nothing
 * matches it returns the id itself, so an unknown id "7" comes back as "7".
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    [Serializable]
    public class ResultsParam
    {
        [XmlAttribute("key")]
        public string key;

        [XmlAttribute("value")]
        public string value;

        [XmlAttribute("Title")]
        public string Title;

        [XmlAttribute("Description")]
        public string Description;

        [XmlAttribute("Icon")]
        public string Icon;

        [XmlElement("value")]
        public List<ResultsParamValue> Values = new List<ResultsParamValue>();

        public string GetDescriptionById(string id)
        {
            ResultsParamValue value = Values.Find(x => x.Id == id);
            return value != null ? value.Description : id;
        }
    }
}
