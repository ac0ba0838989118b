namespace TrainingManager
{
    // The training-manager part of an exercise, as the exercise's configuration holds it.
    [System.Serializable]
    public class TmExercise
    {
        [System.Xml.Serialization.XmlArrayItem("asset")]
        public System.Collections.Generic.List<TMAsset> Assets { get; set; } = new System.Collections.Generic.List<TMAsset>();
    }
}
