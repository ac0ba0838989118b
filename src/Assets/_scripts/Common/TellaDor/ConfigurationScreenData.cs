/*
 * Holds what a configuration screen needs: a title and the exercise configuration it shows. The
 * one-argument constructor supplies the default title key "configuration_title". Both argument
 * constructors reject a null configuration by throwing NullReferenceException, while the
 * parameterless one leaves both values unset.
 */
using UnityEngine;
using System;
using TellaDor;
using System.Xml.Serialization;

namespace TellaDor
{
    public class ConfigurationScreenData : ScriptableObject
    {
        private IExerciseConfiguration _ExerciseConfiguration;

        [XmlAttribute("title")]
        public string Title { get; set; }
        
        public IExerciseConfiguration ExerciseConfiguration {

            get
            {
                return _ExerciseConfiguration;
            }
            set {
                _ExerciseConfiguration = value;
            }
        }


        /// <summary>
        /// XmlSerializer needs a parameterless constructor; objects made this way keep a null
        /// ExerciseConfiguration until the property is set.
        /// </summary>
        public ConfigurationScreenData()
        {

        }

        public ConfigurationScreenData(IExerciseConfiguration exerciseConfiguration) :this("configuration_title", exerciseConfiguration)
        {
        }

        public ConfigurationScreenData(string title,IExerciseConfiguration exerciseConfiguration)
        {
            Title = title;
            // Title is assigned before the check, but the exception still stops construction, so
            // the caller never receives a half-built object.
            if (exerciseConfiguration != null)
            {
                _ExerciseConfiguration = exerciseConfiguration;
            }
            else
            {
                throw new NullReferenceException("Initializing Teaching Plan Screen Data with null parameters");
            }

        }
     
    }
}
