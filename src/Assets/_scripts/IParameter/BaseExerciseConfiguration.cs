/*
 * Describes an exercise for XmlSerializer as attributes id, title, description, sessionTime and
 * scenery, a parameter array and a TmExercise element. Unity's serializer also stores _Scenery and
 * _parameters. The Parameters property converts between the internal list and an array on each
 * access. The default-duration constants are not applied here, so ExerciseTime starts at 0.
 */
using TellaDor.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

using TrainingManager;

namespace TellaDor
{
    [System.Serializable]
    public class BaseExerciseConfiguration : IBaseExerciseConfiguration
    {
        public const string DEFAULT_EXERCISE_DURATION = "1800";
        public const int DEFAULT_EXERCISE_DURATION_INT = 1800;

        [SerializeField] protected string _Scenery;
        [SerializeField] protected List<Param> _parameters;
        /// <summary>
        /// Private without SerializeField, so Unity does not save it; only the XML path through
        /// TrainingManagerExercise persists it.
        /// </summary>
        private TmExercise _tmExercise;

        public BaseExerciseConfiguration()
        {
            _parameters = new List<Param>();
            _tmExercise = new TmExercise();
        }

        /// <summary>
        /// Chaining to this() already creates _parameters and a TmExercise; the later assignment
        /// replaces that TmExercise with another new one.
        /// </summary>
        public BaseExerciseConfiguration(string id, string title, string description) : this()
        {
            this.Id = id;
            this.Title = title;
            this.Description = description;

            _tmExercise = new TmExercise();
        }

        [XmlAttribute("id")]
        public virtual string Id { get; set; }

        [XmlAttribute("title")]
        public virtual string Title { get; set; }

        [XmlAttribute("description")]
        public virtual string Description { get; set; }

        [XmlAttribute("sessionTime")]
        public virtual int ExerciseTime { get; set; }

        [XmlAttribute("scenery")]
        public virtual string Scenery
        {
            get
            {
                return _Scenery;
            }
            set
            {
                _Scenery = value;
            }
        }

        [XmlArrayItem("parameter")]
        public virtual Param[] Parameters
        {
            get
            {
                // Returns a fresh array each time, so editing its elements' slots does not change
                // the stored list; assign the whole array to change parameters.
                return _parameters.ToArray();
            }
            set
            {
                // A null array throws ArgumentNullException from ToList, leaving the previous list
                // in place.
                _parameters = value.ToList();
            }
        }

        [XmlElement(Type = typeof(TmExercise))]
        public virtual TmExercise TrainingManagerExercise
        {
            get
            {
                return _tmExercise;
            }
            set
            {
                _tmExercise = value;
            }
        }
    }
    
}
