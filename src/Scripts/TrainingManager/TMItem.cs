/*
 * Base saved item: id and name as XML attributes, position and angle as child elements.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMItem
    {
        [XmlAttribute("id")] public int Id { get; set; }
        [XmlAttribute("name")] public string Name { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Angle { get; set; }
    }
}
