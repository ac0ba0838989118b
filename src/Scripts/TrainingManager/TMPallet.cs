using System.Xml.Serialization;

namespace TrainingManager
{
    /// <summary>A pallet of cargo that the exercise places.</summary>
    [System.Serializable]
    public class TMPallet : TMItem
    {
        [XmlAttribute("prefab")] public string Prefab { get; set; }
        [XmlAttribute("enabled")] public bool Enabled { get; set; } = true;
        /// <summary>The kind of cargo that the pallet carries.</summary>
        [XmlAttribute("cargo")] public int Cargo { get; set; }
    }
}
