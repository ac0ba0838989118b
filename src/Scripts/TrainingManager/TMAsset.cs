/*
 * Saved asset: the base id, name, position and angle, plus prefab, size, flags, colour and
 * attached scripts. XmlSerializer uses the parameterless constructor, so missing data keeps these
 * defaults: enabled and visible true, size one per axis, an empty script list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMAsset : TMItem
    {
        [XmlAttribute("prefab")] public string Prefab { get; set; }
        public Vector3 Size { get; set; } = Vector3.one;
        [XmlAttribute("enabled")] public bool Enabled { get; set; } = true;
        [XmlAttribute("visible")] public bool Visible { get; set; } = true;
        [XmlAttribute("vertical")] public bool Vertical { get; set; }
        [XmlAttribute("color")] public int Color { get; set; }
        [XmlAttribute("agxPhysics")] public bool AgxPhysics { get; set; }
        /// <summary>
        /// Each entry is written as a script element inside the Scripts element.
        /// </summary>
        [XmlArrayItem("script")] public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
