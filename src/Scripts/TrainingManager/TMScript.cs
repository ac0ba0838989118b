/*
 * XML reference to a script: the method to call, from the method attribute, and its file.
 */
using System.Xml.Serialization;

namespace TrainingManager
{
    [System.Serializable]
    public class TMScript
    {
        [XmlAttribute("method")]
        public string MethodName { get; set; }

        [XmlAttribute("file")]
        public string FileName { get; set; }
    }
}
