using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using TellaDor.Configuration;
using Zenject;
using TellaDor.EventHandling;
using TellaDor.Utils;
using Crosstales.RTVoice;
using Crosstales.RTVoice.Model;

namespace TellaDor.Services.Locutions {
    
    /// <summary>
    /// <para>Service that handles voice locution. It is in charge of
    /// playing the transcriptions of instructions that will be reproduced
    /// in the context of certain exercises.</para>
    /// <para>Locution texts are taken from the localization service, or can be
    /// given through a <see cref="Locution"/> passed to <b>LoadLocution</b>. </para>
    /// <para>It uses text-to-speech for playing locutions.</para>
    /// </summary>
    public class GlobalLocutionService : MonoBehaviour, IGlobalLocutionService {

        /// <summary>
        /// Dictionary with all locution properties.
        /// <list type="table">
        /// <listheader>
        /// <term>String key</term>
        /// <description>Locution alias.</description>
        /// </listheader>
        /// <item>
        /// <term>Value</term>
        /// <description>Locution being stored.</description>
        /// </item>
        /// </list>
        /// </summary>
        private readonly Dictionary<string, Locution> locutions = new Dictionary<string, Locution>();

        [Inject]
        private IConfiguration configuration;

        [Inject]
        private ILocalizationService localizationService;
        
        /// <summary>
        /// Speed at which locutions are read.
        /// </summary>
        private float LocutionRate;

        private string desiredTTSLanguage;

        /// <summary>
        /// Tag for logging
        /// </summary>
        private readonly string logTag = typeof(IGlobalLocutionService).Name;

        /// <summary>
        /// Returns the loaded text-to-speech voice.
        /// </summary>
        public Voice LoadedVoice { get; private set; }

        /// <summary>
        /// <para>Event that indicates a locution has started.</para>
        /// <para>Initialized to null.</para>
        /// </summary>
        public event Action OnSpeakStarted;         
        
        /// <summary>
        /// <para>Event that indicates a locution has ended.</para>
        /// <para>Initialized to null.</para>
        /// </summary>
        public event Action OnSpeakCompleted;

        /// <summary>
        /// <para>Event to indicate that a service has been initialized.</para>
        /// <para>Initialized to null.</para>
        /// </summary>
        public event ServiceReady OnServiceReady;

        /// <summary>
        /// <para>Event to indicate that a service failed to initialize.</para>
        /// <para>Initialized to null.</para>
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// TextToSpeech property of <see cref="Speaker"/>
        /// </summary>
        public bool IsSpeaking => Speaker.isSpeaking;

        /// <summary>
        /// <para>The name of the service.</para>  
        /// <para>Uses the type's name.</para>
        /// </summary>
        public string ServiceName => GetType().ToString();

        /// <summary>
        /// Indicates if the service is ready to work.
        /// </summary>
        public bool IsServiceReady { get; private set; }

        /// <summary>
        /// Method that configures events, clears stored locutions and loads configuration options
        /// </summary>
        public void GlobalInitialization() {
            // The handlers are added on every call. Calling this more than once makes
            // OnSpeakStarted and OnSpeakCompleted fire once per subscription.
            locutions.Clear();
            Speaker.OnSpeakStart += OnSpeakStart;
            Speaker.OnSpeakComplete += OnSpeakComplete;

            configuration.TryGetValue("Configuration_TTS_Language", out desiredTTSLanguage);
            // SetLanguague calls ToLowerInvariant on its argument, so the language must be a
            // non-null string.
            SetLanguague(desiredTTSLanguage);

            configuration.TryGetValue("Product_LocutionRate", out LocutionRate);

            // Ready is raised only after a voice and the rate have been loaded.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~GlobalLocutionService() {
            Speaker.OnSpeakStart -= OnSpeakStart;
            Speaker.OnSpeakComplete -= OnSpeakComplete;
        }

        /// <summary>
        /// Load a locution with its ID. This is used for those locutions that have been included in the language files
        /// </summary>
        /// <param name="locutionId">String ID of the locution</param>
        public void LoadLocution(string locutionId) {
            LoadLocution(LoadLocutionFromLocalization(locutionId));
        }

        /// <summary>
        /// Load a locution defined by <c>Locution</c> description and adds it to the locution dictionary.
        /// If the imput locution has an empty <c>Text</c>, the Locution text is loaded form the localization service with its alias as ID
        /// </summary>
        /// <param name="locution">Instance of the <see cref="Locution"/> class.</param>
        public void LoadLocution(Locution locution) {
            if (String.IsNullOrEmpty(locution.Text)) {
               // The caller's object is replaced by a new Locution built from its alias. Its text
               // is whatever the localization service returns for that alias.
               locution = LoadLocutionFromLocalization(locution.Alias);    
            }
            // Writing through the indexer overwrites an entry with the same alias. A null alias
            // throws ArgumentNullException.
            locutions[locution.Alias] = locution;
        }

        /// <summary>
        /// Returns a Locution instance from the Localization service with the text defined by the locution ID
        /// </summary>
        /// <param name="locutionId"> ID of the locution </param>
        /// <returns> A locution instance </returns>
        private Locution LoadLocutionFromLocalization(string locutionId) {
            return new Locution(locutionId, localizationService.Get(locutionId));
        }

        /// <summary>
        /// <para>Loads a locution from the localization service if it is not loaded yet and starts locution reproduction.</para>
        /// <para>If the locution was loaded before, it uses the version of the locution being stored/cached already.</para>
        /// </summary>
        /// <param name="locutionId">ID of the locution.</param>
        public void Speak(string locutionId) {
            // Cached text is reused, even if the localization changed since. Call ClearLocutions
            // to force a reload.
            if(!IsLocutionLoaded(locutionId)) {
                LoadLocution(locutionId);
            }

            // Retries the voice selection when none was found at initialization.
            if(LoadedVoice == null) {
                SetLanguague(desiredTTSLanguage);
            }

            Speaker.Speak(locutions[locutionId].Text, null, LoadedVoice, true, LocutionRate);
        }

        /// <summary>
        /// Load a <see cref="Locution"/> and reads the text by text to speech that is in its
        /// <c>Text</c> attribute.
        /// </summary>
        /// <param name="locution">Instance of the <see cref="Locution"/> class.</param>
        public void Speak(Locution locution) {
            LoadLocution(locution);
            // Loading first means the text passed in always overwrites any cached entry with the
            // same alias.
            Speak(locution.Alias);
        }

        /// <summary>
        /// Listener to start speak event
        /// </summary>
        private void OnSpeakStart(Wrapper wrapper) {
            OnSpeakStarted?.Invoke();
        }

        /// <summary>
        /// Listener to finish speak event
        /// </summary>
        private void OnSpeakComplete(Wrapper wrapper) {
            OnSpeakCompleted?.Invoke();
        }

        /// <summary>
        /// Check if a locution has already been loaded form the locution dictionary
        /// </summary>
        /// <param name="locutionId"> Id of the locution </param>
        /// <returns> True if is loaded, false otherwise</returns>
        private bool IsLocutionLoaded(string locutionId) {
           return locutions.ContainsKey(locutionId);
        }

        /// <summary>
        /// <para>Stops locution reproduction.</para>
        /// </summary>
        public void Stop() {
            Speaker.Silence();
            // Listeners also get the completion event when speech is cut off here.
            OnSpeakCompleted?.Invoke();
        }

        /// <summary>
        /// Loads the desired TTS voice (language) found in the system.
        /// </summary>
        /// <param name="ttsLanguage">Desired voice language identification.</param>
        public void SetLanguague(string ttsLanguage) {
            //      try to load a voice of the specified TTS language, regardless of location (en-US => en-*) from system voices
            var voicesOk = Speaker.Voices.Where(v => v.Culture.ToLowerInvariant().Contains(ttsLanguage.ToLowerInvariant()));

            // The match is a case-insensitive substring test on Culture, and the first match wins.
            // "en" matches both "en-US" and "en-GB".
            if(voicesOk.Any()) {                                                                                                 // the desired TTS language information is found
                // When no voice matches, any previously loaded voice is kept.
                LoadedVoice = voicesOk.ElementAt(0);
            }
            else if(ttsLanguage.IndexOf("-") != -1) {                                                                           // try partial TTS language information
                // Retries with the part before the first hyphen, for example "es-MX" becomes "es".
                var voicesPartiallyOk = Speaker.VoicesForCulture(ttsLanguage.Substring(0, ttsLanguage.IndexOf("-")), false);
                if(voicesPartiallyOk.Any()) {
                    LoadedVoice = voicesPartiallyOk.ElementAt(0);
                }
            }
            // Beyond logging, this falls back to the first system voice when no voice was chosen.
            PrintVoicesInfo(ttsLanguage);
        }

        /// <summary>
        /// Prints the language of each TTS system voices available and the loaded one;
        /// </summary>
        /// <param name="ttsLanguage">Desired TTS language information.</param>
        private void PrintVoicesInfo(string ttsLanguage) {
            var voicesList = "Available TTS voices:";
            foreach (Voice voice in Speaker.Voices) {
                voicesList = $"{voicesList}\n{voice}";
            }
            Debug.Log($"{logTag}. Desired TTS voice: {ttsLanguage}");
            Debug.Log($"{logTag}. {voicesList}");

            if(LoadedVoice == null) {
                if(Speaker.Voices.Any()) {
                    Debug.LogWarning($"{logTag}. Could not find any TTS voice for the given language: {ttsLanguage}");
                    // After this fallback, LoadedVoice is null only when the system has no voices
                    // at all.
                    LoadedVoice = Speaker.Voices.ElementAt(0);
                }
                else {
                    Debug.LogWarning($"{logTag}. No TTS voices available");
                }
            }
            Debug.Log($"{logTag}. Selected TTS voice: {LoadedVoice}");
        }

        /// <summary>
        /// Sets a new value to the locution rate. Speed at which locutions will be read
        /// </summary>
        /// <param name="locutionRate">The new locution rate</param>
        public void SetLocutionRate(float locutionRate) {
            // The rate is passed on each Speak call, so a new value applies from the next
            // locution.
            LocutionRate = locutionRate;
        }

        /// <summary>
        /// <para>Removes all the locutions being stored.</para>
        /// </summary>
        public void ClearLocutions() {
            // Afterwards, Speak reloads texts from the localization service.
            locutions.Clear();
        }
    }

    /// <summary>
    /// Class that models a locution, which is a speech in text format that will be
    /// reproduced by the TTS service.
    /// </summary>
    [Serializable()]
    public class Locution {
        /// <summary>
        /// Alias or indentifier of a locution
        /// </summary>
        [XmlAttribute("alias")]
        public string Alias { get; set; }

        /// <summary>
        /// Text of a locution
        /// </summary>
        [XmlAttribute("text")]
        public string Text { get; set; }
        
        public Locution(string alias, string text) {
            Alias = alias;
            Text = text;
        }
    }
}
