/*
 * Saved pallet: prefab, enabled flag defaulting to true and an integer cargo, all as XML
 * attributes.
 */
using System.Xml.Serialization;

namespace TrainingManager
{
    [System.Serializable]
    public class TMPallet : TMItem
    {
        [XmlAttribute("prefab")] public string Prefab { get; set; }
        [XmlAttribute("enabled")] public bool Enabled { get; set; } = true;
        [XmlAttribute("cargo")] public int Cargo { get; set; }
    }
}
