/*
 * Scene service contract for replay playback. It reports the current and last replay index and
 * time plus a normalized position, and it starts, pauses, stops or rewinds playback from a
 * normalized position. It also exposes graphic vehicles, progress events and lookup of replay
 * objects by int id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public interface ISceneReplayService : ISceneService
    {
        int CurrentReplayIndex { get; }
        int LastReplayIndex { get; }

        float CurrentReplayTime { get; }
        float LastReplayTime { get; }
        float CurrentReplayNormalized { get; }
        bool IsPlaying { get; }

        List<GameObject> GraphicVehicles { get; }
        event Action OnGraphicVehicleReplay;

        event Action<float> OnReplayProgress;

        GameObject GetReplayObjectById(int id);

        void StartReplay(float normalizedPosition);
        void PauseReplay();
        void StopReplay();
        void RewindToIndex(float normalizedPosition);

        float GetRealTimeCurrentPositionSlider(float normalizedPosition);
    }
}
