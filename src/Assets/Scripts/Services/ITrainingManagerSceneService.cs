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

        List<IDitch> Ditches { get; }

        TrainingManagerPrefabs Prefabs { get; }

        void AddSmartObject(MojoSharp.SmartObjects.SmartObject smartObject);

        string GetExerciseFolder();
        string AudioPathRoot();
        string VideoPathRoot();
        string GifPathRoot();

        void LoadAudioClip(string audioId, string path);
        void PlayAudioClip(string audioId);
        void StopAudioClip();

        Dictionary<string, string> GetReportVariables();

        Objective GetObjective(TMGoal goal);

        void Reboot();
    }
}
