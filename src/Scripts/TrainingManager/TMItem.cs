using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>An item that the author placed in the exercise: its id in its list, its name and where it stands.</summary>
    [System.Serializable]
    public class TMItem
    {
        [XmlAttribute("id")] public int Id { get; set; }
        [XmlAttribute("name")] public string Name { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Angle { get; set; }
    }
}
