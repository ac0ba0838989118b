using System;

namespace TellaDor.Services.Locutions
{
    /// <summary>Speaks the exercise's locutions by text-to-speech: by their id in the localization, or as given.</summary>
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
