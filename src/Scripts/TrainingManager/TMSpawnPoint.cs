/*
 * Saved spawn point with a size defaulting to one per axis and an enabled attribute defaulting to
 * true.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMSpawnPoint : TMItem
    {
        public Vector3 Size { get; set; } = Vector3.one;
        [XmlAttribute("enabled")] public bool Enabled { get; set; } = true;
    }
}
