/*
 * Each list is serialized under its element name from XmlArrayItem: asset, spawnPoint, trigger,
 * pallet, logSimAsset and circuitLine. Every list and the routes start non-null, so data with no
 * such section loads as empty, not null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using RouteCreator;
using TellaDor.Services.TrainingManager;

namespace TrainingManager
{
    // The training-manager part of an exercise, as the exercise's configuration holds it.
    [System.Serializable]
    public class TmExercise
    {
        [XmlArrayItem("asset")]
        public List<TMAsset> Assets { get; set; } = new List<TMAsset>();
        [XmlArrayItem("spawnPoint")]
        public List<TMSpawnPoint> SpawnPoints { get; set; } = new List<TMSpawnPoint>();
        [XmlArrayItem("trigger")]
        public List<TMTrigger> Triggers { get; set; } = new List<TMTrigger>();
        [XmlArrayItem("pallet")]
        public List<TMPallet> Pallets { get; set; } = new List<TMPallet>();
        [XmlArrayItem("logSimAsset")]
        public List<TMLogSimAsset> LogSimAssets { get; set; } = new List<TMLogSimAsset>();
        /// <summary>
        /// Routes has no array attribute and is written as one element.
        /// </summary>
        public Routes Routes { get; set; } = new Routes();
        [XmlArrayItem("circuitLine")]
        public List<CircuitLineController> CircuitLines { get; set; } = new List<CircuitLineController>();
    }
}
