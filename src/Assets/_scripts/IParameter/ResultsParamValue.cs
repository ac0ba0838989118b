using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>A value that a result parameter takes, by its id: an infraction's code and what it tells the trainee.</summary>
    [Serializable]
    public class ResultsParamValue
    {
        [XmlAttribute("id")]
        public string Id;

        [XmlAttribute("description")]
        public string Description;
    }
}
