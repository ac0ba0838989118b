using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>A parameter of the exercise's results (ParameterKey), with the values that it takes.</summary>
    [Serializable]
    public class ResultsParam
    {
        [XmlAttribute("key")]
        public string key;

        /// <summary>The parameter's result in the exercise (the errors of its kind), its localization keys and its icon.</summary>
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

        /// <summary>The description of the value with that id; the id itself when the parameter has no such value.</summary>
        public string GetDescriptionById(string id)
        {
            ResultsParamValue value = Values.Find(x => x.Id == id);
            return value != null ? value.Description : id;
        }
    }
}
