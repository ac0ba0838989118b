/*
 * A concrete template type that adds only constructors to its base configuration, including the
 * parameterless one that serializers need.
 */
using UnityEngine;
using Zenject;
using TellaDor.Serialization;
using System.Xml.Serialization;
using System;

namespace TellaDor
{
    [Serializable]
    public class ExerciseTemplate : BaseExerciseConfiguration, IExerciseTemplate
    {
        public ExerciseTemplate() { }

        public ExerciseTemplate(string id, string title, string description)
            : base(id, title, description) { }

    }
}
