using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>A place where the trainee's machine may start.</summary>
    [System.Serializable]
    public class TMSpawnPoint : TMItem
    {
        public Vector3 Size { get; set; } = Vector3.one;
        [XmlAttribute("enabled")] public bool Enabled { get; set; } = true;
    }
}
