using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>A trigger zone of the exercise: a box whose scripts run when the trainee's machine comes in or leaves.</summary>
    [System.Serializable]
    public class TMTrigger : TMItem
    {
        public Vector3 Size { get; set; } = Vector3.one;
        [XmlAttribute("enabled")] public bool Enabled { get; set; } = true;
    }
}
