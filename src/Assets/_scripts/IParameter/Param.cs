using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    // A parameter of the configuration or of an exercise: its key, its value and, for an exercise, the values it may take.
    [Serializable]
    public class Param
    {
        public enum ParamAccesibleType
        {
            PUBLIC
        }

        [XmlAttribute("key")]
        public string key;

        [XmlAttribute("value")]
        public string value;

        [XmlArrayItem("value")]
        public string[] values;

        [XmlAttribute("accesibleType")]
        public ParamAccesibleType accesibleType;

        public Param()
        {
        }

        public Param(string key, string value, ParamAccesibleType accesibleType)
        {
            this.key = key;
            this.value = value;
            this.accesibleType = accesibleType;
        }
    }
}
