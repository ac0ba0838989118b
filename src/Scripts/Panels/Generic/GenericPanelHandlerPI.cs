/*
 * Telemetry-driven indicator panel: once Initialized is true it polls float telemetry every frame,
 * converts values with ParseDataToT, and shows or hides registered images by alpha. It supports
 * two sets of signals. When telemetry has EngineRunning it reads EngineRunning and IgnitionKey,
 * where key -1 forces the indicators off and key 0 starts a 2-second all-on animation. Otherwise
 * it reads MotorStatus and Key1On, where key 0 forces them off and key 1 starts a 5-second
 * animation. If telemetry reports no info at all, the component removes its own GameObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class GenericPanelHandlerPI : AbstractHComponent
    {
        [Inject] protected ITelemetryService _telemetryService;
        [Inject] protected ICoroutineService coroutineService;

        /// <summary>
        /// Starts at -2, so a first reading of -1, 0 or 1 (the values the key handlers test) counts
        /// as a change and reaches a handler.
        /// </summary>
        protected virtual int KeyState { get; set; } = -2;
        /// <summary>
        /// Set once telemetry is found to contain EngineRunning and never reset. It picks the
        /// signal set in Update and is part of the visibility test in ApplyOnPanel.
        /// </summary>
        protected virtual bool EngineRunningExists { get; set; }
        protected virtual bool IsEngineRunning { get; set; }
        protected virtual bool IsInitialAnimation { get; set; }
        protected Dictionary<TelemetryId, List<Image>> sprites = new Dictionary<TelemetryId, List<Image>>();

        private bool _initialized;
        private NeedleHandler _needleHandler;
        private bool _updateSpriteStates;

        protected bool Initialized
        {
            get => _initialized;
            set
            {
                _initialized = value;
                if (value)
                {
                    SetInitialValues();
                }
            }
        }

        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// If the service is not ready yet, the check waits for the OnServiceReady event; its
        /// handler unsubscribes itself, so it runs only once.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _needleHandler = new NeedleHandler(5.0f, _telemetryService, coroutineService);
            base.InitializeComponent(screen, descriptor);
            InitDict();
            if (_telemetryService.IsServiceReady)
            {
                CheckTelemetry();
            }
            else
            {
                _telemetryService.OnServiceReady += OnServiceReady;
            }
        }

        private void OnServiceReady(IService service)
        {
            _telemetryService.OnServiceReady -= OnServiceReady;
            CheckTelemetry();
        }

        private void CheckTelemetry()
        {
            // Without telemetry info the component disables itself and destroys its GameObject;
            // the EngineRunning check still runs afterwards in the same call.
            if (!_telemetryService.ExistsTelemetryInfo())
            {
                RemoveController();
            }

            if (_telemetryService.ContainsId(TelemetryId.EngineRunning))
            {
                EngineRunningExists = true;
            }
        }

        private void RemoveController()
        {
            // Disabling first stops Update from polling for the rest of the frame, because Unity
            // destroys objects only after the current update loop.
            enabled = false;
            Destroy(gameObject);
        }

        protected virtual void SetInitialValues()
        {
            // Replays an engine-stopped event, so the indicators start in the state
            // OnEngineRunning picks for the current key state.
            OnEngineRunning(false);
        }

        protected virtual void InitDict()
        {
        }

        protected void AddSprite(TelemetryId key, Image sprite)
        {
            if (sprites == null)
            {
                sprites = new Dictionary<TelemetryId, List<Image>>();
            }

            if (!sprites.ContainsKey(key))
            {
                sprites.Add(key, new List<Image>());
            }

            sprites[key].Add(sprite);
            _updateSpriteStates = true;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="id">Identifier.</param>
        protected T GetValue<T>(TelemetryId id, T defaultValue = default)
        {
            // Missing telemetry returns the default as passed. Only float, int, bool and Vector3
            // convert; for any other T, ParseDataToT gives null, which stays null for reference
            // types and throws for value types.
            if (_telemetryService.TryGetValue(id, out float data))
            {
                defaultValue = (T) ParseDataToT(data, typeof(T));
            }

            return defaultValue;
        }

        protected object ParseDataToT(float data, Type type)
        {
            // Examples: 2.7 as int gives 2 (truncated toward zero), 1.0 as bool gives true while
            // 0.5 gives false, and 3.0 as Vector3 gives (3, 3, 3).
            if (type == typeof(float))
            {
                return data;
            }
            else if (type == typeof(int))
            {
                return (int) data;
            }
            else if (type == typeof(bool))
            {
                return data == 1.0f;
            }
            else if (type == typeof(Vector3))
            {
                return new Vector3(data, data, data);
            }

            return null;
        }

        protected virtual void ApplyOnPanel(TelemetryId id)
        {
            // Images follow telemetry when the engine runs, or in the key-on, engine-off state of
            // the active signal set: key 0 with EngineRunning telemetry, key 1 without it. For
            // example, with no EngineRunning telemetry, the engine off and key 0, everything is
            // hidden. The id must be registered with AddSprite, or the indexer throws.
            if (IsEngineRunning || (KeyState == 0 && !IsEngineRunning && EngineRunningExists) ||
                (KeyState == 1 && !IsEngineRunning && !EngineRunningExists))
            {
                foreach (Image image in sprites[id])
                {
                    SetActive(image, GetValue(id, false));
                }
            }
            else
            {
                foreach (Image image in sprites[id])
                {
                    SetActive(image, false);
                }
            }
        }

        /// <summary>
        /// Same gating as the single-argument form, but it uses the given value, which counts as on
        /// only when exactly 1, instead of reading telemetry.
        /// </summary>
        protected virtual void ApplyOnPanel(TelemetryId id, float value)
        {
            bool visible = (bool) ParseDataToT(value, typeof(bool));
            if (IsEngineRunning || (KeyState == 0 && !IsEngineRunning && EngineRunningExists) ||
                (KeyState == 1 && !IsEngineRunning && !EngineRunningExists))
            {
                foreach (Image image in sprites[id])
                {
                    SetActive(image, visible);
                }
            }
            else
            {
                foreach (Image image in sprites[id])
                {
                    SetActive(image, false);
                }
            }
        }

        /// <summary>
        /// Inverted visibility: inside the gate an image shows when its telemetry value is not 1,
        /// and also when the id has no value.
        /// </summary>
        protected virtual void ApplyReverseOnPanel(TelemetryId id)
        {
            if (IsEngineRunning || (KeyState == 0 && !IsEngineRunning && EngineRunningExists) ||
                (KeyState == 1 && !IsEngineRunning && !EngineRunningExists))
            {
                bool value = !GetValue(id, false);
                foreach (Image image in sprites[id])
                {
                    SetActive(image, value);
                }
            }
            else
            {
                foreach (Image image in sprites[id])
                {
                    SetActive(image, false);
                }
            }
        }

        /// <summary>
        /// Inverted form that takes the value directly; inside the gate, any value other than
        /// exactly 1 shows the images.
        /// </summary>
        protected virtual void ApplyReverseOnPanel(TelemetryId id, float value)
        {
            if (IsEngineRunning || (KeyState == 0 && !IsEngineRunning && EngineRunningExists) ||
                (KeyState == 1 && !IsEngineRunning && !EngineRunningExists))
            {
                bool visible = !(bool) ParseDataToT(value, typeof(bool));
                foreach (Image image in sprites[id])
                {
                    SetActive(image, visible);
                }
            }
            else
            {
                foreach (Image image in sprites[id])
                {
                    SetActive(image, false);
                }
            }
        }

        /// <summary>
        /// Color is a struct, so it is copied, its alpha set to 1 or 0 and the copy written back;
        /// RGB and the enabled state stay as they were.
        /// </summary>
        public void SetActive(Image sprite, bool set)
        {
            var color = sprite.color;
            color.a = set ? 1.0f : 0.0f;
            sprite.color = color;
        }

        public void SetActive(Graphic graphic, bool set)
        {
            var color = graphic.color;
            color.a = set ? 1.0f : 0.0f;
            graphic.color = color;
        }
        
        /// <summary>
        /// Polling starts only once Initialized is set, and the signal set is chosen again every
        /// frame from EngineRunningExists.
        /// </summary>
        protected virtual void Update()
        {
            if (!Initialized)
            {
                return;
            }

            if (EngineRunningExists)
            {
                CheckEngineRunning();
                CheckIgnitionKey();
            }
            else
            {
                CheckMachEngineRunning();
                CheckMachIgnitionKey();
            }
        }

        private void CheckEngineRunning()
        {
            // Any non-zero value counts as running, and the handler fires only when this differs
            // from the stored state.
            if (_telemetryService.TryGetValue(TelemetryId.EngineRunning, out float data))
            {
                bool engineRunning = data != 0.0f;
                if (IsEngineRunning != engineRunning)
                {
                    OnEngineRunning(engineRunning);
                }
            }
        }

        private void CheckMachEngineRunning()
        {
            if (_telemetryService.TryGetValue(TelemetryId.MotorStatus, out float data))
            {
                bool engineRunning = data != 0.0f;
                if (IsEngineRunning != engineRunning)
                {
                    OnMachEngineRunning(engineRunning);
                }
            }
        }

        private void CheckIgnitionKey()
        {
            if (_telemetryService.TryGetValue(TelemetryId.IgnitionKey, out float data))
            {
                // The float is truncated, so 0.9 reads as key 0; the handler fires only when the
                // result differs from KeyState.
                int keyState = (int) data;
                if (KeyState != keyState)
                {
                    OnIgnitionKey(keyState);
                }
            }
        }

        private void CheckMachIgnitionKey()
        {
            if (_telemetryService.TryGetValue(TelemetryId.Key1On, out float data))
            {
                int keyState = (int) data;
                if (KeyState != keyState)
                {
                    OnMachIgnitionKey(keyState);
                }
            }
        }

        protected virtual void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            if (KeyState == -1 && !IsEngineRunning)
            {
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        protected virtual void OnMachEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // In the motor-status set, key 0 is the off position: with the engine stopped every
            // image is hidden, otherwise each image is set from telemetry.
            if (KeyState == 0 && !IsEngineRunning)
            {
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        protected virtual void OnIgnitionKey(int keyState)
        {
            // Key 0 with the engine stopped starts a 2-second all-on animation, and key -1 hides
            // everything. No coroutine is stopped here, so an animation that is already running
            // still repaints from telemetry when its wait ends.
            KeyState = keyState;
            if (KeyState == 0 && !IsEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(2.0f));
            }
            else if (KeyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        protected virtual void OnMachIgnitionKey(int keyState)
        {
            // Key 1 with the engine stopped starts a 5-second all-on animation, and key 0 hides
            // everything. As in OnIgnitionKey, a running animation is left to finish its wait and
            // repaint.
            KeyState = keyState;
            if (KeyState == 1 && !IsEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(5.0f));
            }
            else if (KeyState == 0)
            {
                ForceDisplayIndicators(false);
            }
        }

        protected virtual void DisplayIndicators(bool state)
        {
            if (!_updateSpriteStates)
            {
                return;
            }

            foreach (KeyValuePair<TelemetryId, List<Image>> pair in sprites)
            {
                foreach (Image image in pair.Value)
                {
                    // state is the fallback for ids with no telemetry value; values that are
                    // present count as on only when exactly 1.
                    SetActive(image, GetValue(pair.Key, state));
                }
            }
        }

        protected virtual void ForceDisplayIndicators(bool state)
        {
            if (!_updateSpriteStates)
            {
                return;
            }

            foreach (KeyValuePair<TelemetryId, List<Image>> pair in sprites)
            {
                foreach (Image image in pair.Value)
                {
                    SetActive(image, state);
                }
            }
        }

        /// <summary>
        /// Forces every image on, waits the given seconds under coroutineService, then repaints
        /// from telemetry; IsInitialAnimation is true while it waits.
        /// </summary>
        private IEnumerator<float> InitialAnimation(float seconds)
        {
            IsInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            IsInitialAnimation = false;
            DisplayIndicators(false);
        }

        protected bool IsAnyLightOn()
        {
            // Stops at the first light that reads exactly 1; missing ids count as off.
            return TryRead(TelemetryId.PositionLights) || TryRead(TelemetryId.DipLights) ||
                   TryRead(TelemetryId.HighBeam) || TryRead(TelemetryId.FrontFogLights) ||
                   TryRead(TelemetryId.RearFogLights);
        }

        protected bool TryRead(TelemetryId id)
        {
            return _telemetryService.TryGetValue(id, out float data) && data == 1.0f;
        }

        protected virtual void Close()
        {
            // Coroutines stop before the map is emptied, so a running animation cannot repaint it.
            // The null-conditional lets Close run even when InitializeComponent never created the
            // needle handler. Afterwards the map is null until AddSprite recreates it.
            coroutineService.StopAllCoroutines(this);
            _needleHandler?.Close();
            if (!_updateSpriteStates)
            {
                return;
            }

            foreach (TelemetryId key in sprites.Keys.ToList())
            {
                sprites[key].Clear();
                sprites[key] = null;
            }

            sprites.Clear();
            sprites = null;
        }

        private void OnDestroy()
        {
            Close();
        }

        protected void SetImagesActive(Image[] images, bool state)
        {
            foreach (Image image in images)
            {
                SetActive(image, state);
            }
        }

        protected void SetTextsActive(Text[] text, bool state)
        {
            foreach (Text t in text)
            {
                SetActive(t, state);
            }
        }

        /// <summary>
        /// This and the needle members below forward to the NeedleHandler built in
        /// InitializeComponent.
        /// </summary>
        protected float NeedleVelocity
        {
            get => _needleHandler.NeedleVelocity;
            set => _needleHandler.NeedleVelocity = value;
        }

        protected virtual void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            _needleHandler.RegisterNeedle(needle, needleValue);
        }

        protected virtual void RegisterNeedleInBounds(AbstractHComponentDescriptor.Needle needle,
            Func<float> needleValue)
        {
            _needleHandler.RegisterNeedleInBounds(needle, needleValue);
        }

        protected float NeedleValueFor(TelemetryId id)
        {
            return _needleHandler.NeedleValueFor(id);
        }

        protected void SetRotation(Transform pivot, float rotation)
        {
            _needleHandler.SetRotation(pivot, rotation);
        }

        protected float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float value)
        {
            return _needleHandler.CalculateRotation(needle, value);
        }

        protected float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            return _needleHandler.CalculateNeedleValue(needle, value);
        }

        protected float KeepAngleInBounds(float currentValue)
        {
            return _needleHandler.KeepAngleInBounds(currentValue);
        }


        /// <summary>
        /// Returns the enumerator without starting it; the caller has to run it as a coroutine.
        /// </summary>
        protected System.Collections.IEnumerator SmoothRotation(AbstractHComponentDescriptor.Needle needle,
            Func<float> needleValue)
        {
            return _needleHandler.SmoothRotation(needle, needleValue);
        }
    }
}
