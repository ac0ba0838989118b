using System;
using System.Collections.Generic;
using TellaDor.TrainingManager;

namespace TellaDor.Services
{
    // Runs the training-manager exercise of the scene: its scripts, media and report variables, and tells when it ends.
    public interface ITrainingManagerSceneService : ISceneService
    {
        event Action OnExerciseEnded;

        string ParsingErrors { get; set; }

        /// <summary>The ditches and pipelines that the exercise's assets hold.</summary>
        List<IDitch> Ditches { get; }

        /// <summary>The assets that the steps copy for the exercise's items.</summary>
        TrainingManagerPrefabs Prefabs { get; }

        /// <summary>Registers an object whose scripts run in the exercise.</summary>
        void AddSmartObject(MojoSharp.SmartObjects.SmartObject smartObject);

        string GetExerciseFolder();
        string AudioPathRoot();
        string VideoPathRoot();
        string GifPathRoot();

        void LoadAudioClip(string audioId, string path);
        void PlayAudioClip(string audioId);
        void StopAudioClip();

        Dictionary<string, string> GetReportVariables();

        /// <summary>How far the trainee got with that goal of the exercise.</summary>
        Objective GetObjective(TMGoal goal);

        void Reboot();
    }
}
