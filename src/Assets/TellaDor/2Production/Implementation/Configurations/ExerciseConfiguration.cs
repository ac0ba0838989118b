/*
 * Ties an exercise configuration to the template it is based on. Its own Title and Description win
 * when set, and the template's values are used when its own are null or empty.
 */
using UnityEngine;
using Zenject;
using TellaDor.Serialization;
using System.Xml.Serialization;
using System;

namespace TellaDor
{
    [Serializable]
    public class ExerciseConfiguration : BaseExerciseConfiguration, IExerciseConfiguration
    {
        [SerializeField]
        protected IExerciseTemplate _exerciseTemplate;
        [Inject]
        public ExerciseConfiguration() 
        {

        }

        public ExerciseConfiguration(IExerciseTemplate exerciseTemplate)
        {
            _exerciseTemplate = exerciseTemplate;
        }

        /// <summary>
        /// Kept out of XML, so only ExerciseTemplateId is written. After deserializing, the
        /// template object stays null until it is assigned again.
        /// </summary>
        [XmlIgnore]
        public IExerciseTemplate ExerciseTemplate
        {
            get { return _exerciseTemplate; }
            set { _exerciseTemplate = value; }
        }

        public override string Title
        {
            get
            {
                // An empty string counts as unset here, just like null. If no template has been
                // assigned, this fallback throws NullReferenceException. The same applies to
                // Description.
                if (!string.IsNullOrEmpty(base.Title))
                    return base.Title;
                else
                    return _exerciseTemplate.Title;
            }
            set { base.Title = value; }
        }

        public override string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(base.Description))
                    return base.Description;
                else
                    return _exerciseTemplate.Description;
            }
            set { base.Description = value; }
        }

        public string ExerciseTemplateId { get; set; }
    }
}
