using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Plays a recorded session back on the exercise's scene: the recording's objects (the graphic vehicles among
    /// them) and the frame that it plays, which the replay screens move, start, pause and stop.
    /// </summary>
    public interface ISceneReplayService : ISceneService
    {
        int CurrentReplayIndex { get; }
        int LastReplayIndex { get; }

        /// <summary>The frame played and the recording's length, in seconds and normalized (0 to 1).</summary>
        float CurrentReplayTime { get; }
        float LastReplayTime { get; }
        float CurrentReplayNormalized { get; }
        bool IsPlaying { get; }

        /// <summary>The vehicles of the recording, once they are loaded (null before); OnGraphicVehicleReplay tells when.</summary>
        List<GameObject> GraphicVehicles { get; }
        event Action OnGraphicVehicleReplay;

        /// <summary>Raised with the normalized frame when the replay stops by itself, at the end of the recording.</summary>
        event Action<float> OnReplayProgress;

        /// <summary>The object of the recording with this RegistrableIdentity id; null when there is none.</summary>
        GameObject GetReplayObjectById(int id);

        void StartReplay(float normalizedPosition);
        void PauseReplay();
        void StopReplay();
        void RewindToIndex(float normalizedPosition);

        /// <summary>The time, in seconds, of a normalized position of the recording.</summary>
        float GetRealTimeCurrentPositionSlider(float normalizedPosition);
    }
}
