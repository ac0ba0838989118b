/*
 * Global service contract for loading and speaking locutions by ID or by object, stopping them,
 * reporting IsSpeaking and raising start and completion events.
 */
using System;

namespace TellaDor.Services.Locutions
{
    public interface IGlobalLocutionService : IGlobalService
    {
        event Action OnSpeakStarted;
        event Action OnSpeakCompleted;

        bool IsSpeaking { get; }

        void LoadLocution(string locutionId);
        void LoadLocution(Locution locution);
        void Speak(string locutionId);
        void Speak(Locution locution);
        void Stop();
    }
}
