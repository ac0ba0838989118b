/*
 * Saved log-sim asset: prefab and guid as XML attributes, size as an element defaulting to one per
 * axis.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMLogSimAsset : TMItem
    {
        [XmlAttribute("prefab")] public string Prefab { get; set; }
        [XmlAttribute("guid")] public string Guid { get; set; }
        public Vector3 Size { get; set; } = Vector3.one;
    }
}
