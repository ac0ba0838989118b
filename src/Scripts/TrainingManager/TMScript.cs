using System.Xml.Serialization;

namespace TrainingManager
{
    /// <summary>A script of an item of the exercise: the method of its smart object that the script's file holds.</summary>
    [System.Serializable]
    public class TMScript
    {
        [XmlAttribute("method")]
        public string MethodName { get; set; }

        [XmlAttribute("file")]
        public string FileName { get; set; }
    }
}
