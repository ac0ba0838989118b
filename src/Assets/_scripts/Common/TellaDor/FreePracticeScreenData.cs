/*
 * Carries the data for a free practice screen: a title, the exercise configuration, and the
 * Exercises and FreeExercise objects. The one-argument constructor supplies the title key
 * "free_practice_title", and a null configuration throws NullReferenceException. No constructor
 * sets Exercises or FreeExercise, so they stay null until a caller assigns them.
 */
using UnityEngine;
using System;
using TellaDor;
using System.Xml.Serialization;
using Assets._scripts.TrainingManager;

namespace TellaDor
{
    public class FreePracticeScreenData : ScriptableObject
    {

        [XmlAttribute("title")]
        public string Title { get; set; }
        public IExerciseConfiguration ExerciseConfiguration { get; set; }
        public Exercises Exercises { get;  set; }
        public FreeExercise FreeExercise { get; set; }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; all properties start null here.
        /// </summary>
        public FreePracticeScreenData()
        {

        }

        public FreePracticeScreenData(IExerciseConfiguration exerciseConfiguration) : this("free_practice_title", exerciseConfiguration)
        {
        }

        public FreePracticeScreenData(string title, IExerciseConfiguration exerciseConfiguration)
        {
            Title = title;
            if (exerciseConfiguration != null)
            {
                this.ExerciseConfiguration = exerciseConfiguration;
            }
            else
            {
                throw new NullReferenceException("Initializing Teaching Plan Screen Data with null parameters");
            }

        }

    }
}
