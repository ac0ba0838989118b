using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    // The base of the parameters read from XML files by their key (hardware configuration, HUD descriptors).
    [Serializable]
    public class BaseParam
    {
        [XmlAttribute("key")]
        public string key;

        public BaseParam()
        {
        }
    }
}
