using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>An asset that the author placed in the exercise: its prefab, where it stands and the scripts it carries.</summary>
    [System.Serializable]
    public class TMAsset : TMItem
    {
        [XmlAttribute("prefab")] public string Prefab { get; set; }
        public Vector3 Size { get; set; } = Vector3.one;
        [XmlAttribute("enabled")] public bool Enabled { get; set; } = true;
        [XmlAttribute("visible")] public bool Visible { get; set; } = true;
        /// <summary>An indication that moves up and down.</summary>
        [XmlAttribute("vertical")] public bool Vertical { get; set; }
        /// <summary>An indication's colour: 1 is white.</summary>
        [XmlAttribute("color")] public int Color { get; set; }
        /// <summary>Built as an AGX body (AGXAssetTMStep) rather than as a plain asset.</summary>
        [XmlAttribute("agxPhysics")] public bool AgxPhysics { get; set; }
        [XmlArrayItem("script")] public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
