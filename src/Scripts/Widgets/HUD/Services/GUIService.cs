/*
 * Runs the scene HUD: on scene start it shows the screen keyed by the user vehicle's key, then
 * keeps a stack of popups above it. Popups load from Resources, are instantiated through the
 * container, parented under this object and appended to a list whose last entry is the top.
 * Signals, timed closing and CloseLastPopup all act on that top entry only. A popup that asks to
 * hide the screen sends the current screen back, and the screen comes to front once the last popup
 * closes. FinalizeInScene empties the popup stack, then hides screens until none is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.U2D;
using VehicleDynamics;
using Zenject;
using Object = UnityEngine.Object;

namespace TellaDor.HUD.Services
{
    public class GUIService : AbstractStateMachineGUIService, IGUIService, ISceneService
    {
        /// <summary>
        /// One open popup: its instance, the callback that receives signals, the Time.time at which
        /// Update closes it (MaxValue means never), and the signal sent to the callback on timeout.
        /// </summary>
        private class Popup
        {
            public GameObject Instance;
            public Func<string, bool> SignalCallback;
            public float CloseAt = float.MaxValue;
            public string DefaultSignal;
        }

        [SerializeField]
        protected List<ResourceReference> hudElements = new List<ResourceReference>();

        [Inject]
        private IVehicleService vehicleService;

        [InjectOptional]
        private ILocalizationService localization;

        private readonly List<Popup> popups = new List<Popup>();

        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        public int PopupCount => popups.Count;

        #region ISceneService

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            string machine = vehicleService.StaticInfo?.UserVehicle?.key;
            // A missing vehicle key or a failed ShowScreen only logs a warning; the service still
            // marks itself ready and raises OnServiceReady.
            if (machine == null || !ShowScreen(machine, exerciseConfiguration))
            {
                Debug.LogWarning("GUIService No HUD screen for the machine " + machine);
            }

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            // Popups close from the top down, each destroying its instance.
            while (popups.Count > 0)
            {
                CloseLastPopup();
            }

            // Relies on each HideScreen call moving CurrentScreen toward null; the loop runs until
            // no screen is current.
            while (CurrentScreen != null)
            {
                HideScreen();
            }

            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }

        #endregion

        #region IGUIService

        public HWidget CreateHUDElement(string elementName, GameObject parent)
        {
            // Logs and returns null when the id has no entry or its path loads nothing; a null
            // parent would throw at SetParent.
            GameObject prefab = LoadPrefab(hudElements, elementName);
            if (prefab == null)
            {
                Debug.LogError("GUIService HUD element not found: " + elementName);
                return null;
            }

            GameObject element = container.InstantiatePrefab(prefab);
            // Passing false keeps the prefab's local layout under the parent instead of preserving
            // its world position.
            element.transform.SetParent(parent.transform, false);
            return element.GetComponent<HWidget>();
        }

        public SpriteAtlas GetSpriteAtlas(string atlasName, Action<Object> onAtlasReady)
        {
            // Loads synchronously and calls onAtlasReady at once, passing null when nothing exists
            // at that path.
            SpriteAtlas atlas = Resources.Load<SpriteAtlas>(atlasName);
            onAtlasReady?.Invoke(atlas);
            return atlas;
        }

        public void ShowPopup(PopUpData data, string prefabName, POPUP_CLOSE_MODE closeMode)
        {
            // LAST replaces the top popup, while any other mode stacks the new one on top; this
            // overload gives the popup no signal callback.
            if (closeMode == POPUP_CLOSE_MODE.LAST && popups.Count > 0)
            {
                CloseLastPopup();
            }

            ShowPopup(data, prefabName, null);
        }

        public void ShowPopup(PopUpData data, string prefabName, Func<string, bool> signalCallback)
        {
            // The prefab name is a Resources path; an unknown one logs an error and returns before
            // the screen is touched.
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("GUIService Popup prefab not found: " + prefabName);
                return;
            }

            // The screen steps back only when a popup is actually shown; GoFront runs later, once
            // the stack empties.
            if (data.hideScreenOnShow)
            {
                (CurrentScreen as IStackable)?.GoBack();
            }

            var popup = new Popup { Instance = container.InstantiatePrefab(prefab), SignalCallback = signalCallback };
            popup.Instance.transform.SetParent(transform, false);
            if (data.autoClose)
            {
                // closeAt is a delay in seconds, not a time: shown at Time.time 10 with closeAt 3,
                // the popup closes from time 13.
                popup.CloseAt = Time.time + data.closeAt;
                // Only auto-closing popups get a default signal, which is sent to the callback on
                // timeout.
                popup.DefaultSignal = data.defaultButtonSignal;
            }

            HDES_Popup view = popup.Instance.GetComponentInChildren<HDES_Popup>(true);
            if (view != null)
            {
                SetText(view.title, data.title);
                SetText(view.message, data.message);
            }

            popups.Add(popup);
            Debug.Log("GUIService Popup " + prefabName + " shown: " + Localize(data.title) + " - " + Localize(data.message));
        }

        public void ShowMessageInPopupForSeconds(string title, string message, float seconds)
        {
            PopUpData data = ScriptableObject.CreateInstance<PopUpData>();
            data.title = title;
            data.message = message;
            data.closeAt = seconds;
            data.autoClose = true;
            // No default signal is set, so on timeout this popup just closes.
            ShowPopup(data, EDefaultPopupPrefabs.DefaultBlockPopupPrefab.ToString(), null);
        }

        public void EvaluatePopupSignal(string signal)
        {
            // Signals reach only the top popup; with no popups or no callback, nothing happens,
            // and the callback's bool result is ignored.
            Popup popup = popups.LastOrDefault();
            Debug.Log("GUIService Popup signal " + signal);
            popup?.SignalCallback?.Invoke(signal);
        }

        public void CloseLastPopup()
        {
            if (popups.Count == 0)
            {
                return;
            }

            // Removes the top entry and destroys its instance; when that empties the stack, the
            // current screen, if stackable, returns to front.
            Popup popup = popups[popups.Count - 1];
            popups.RemoveAt(popups.Count - 1);
            Debug.Log("GUIService Popup " + popup.Instance.name + " closed");
            Destroy(popup.Instance);
            if (popups.Count == 0)
            {
                (CurrentScreen as IStackable)?.GoFront();
            }
        }

        #endregion

        private void Update()
        {
            // Checks only the top popup each frame; a timed popup beneath it waits until it is on
            // top, then closes immediately if its time has passed.
            if (popups.Count > 0 && Time.time >= popups[popups.Count - 1].CloseAt)
            {
                // The default signal goes to the callback before closing, while this popup is
                // still the top entry.
                if (popups[popups.Count - 1].DefaultSignal != null)
                {
                    EvaluatePopupSignal(popups[popups.Count - 1].DefaultSignal);
                }
                CloseLastPopup();
            }
        }

        private static GameObject LoadPrefab(List<ResourceReference> references, string id)
        {
            // The first match by id wins; a later duplicate id is never used.
            ResourceReference reference = references.Find(r => r.id == id);
            return reference != null ? Resources.Load<GameObject>(reference.prefabPath) : null;
        }

        private string Localize(string key)
        {
            // Null keys pass through unchanged, as do all keys when no localization service was
            // injected.
            return localization != null && key != null ? localization.Get(key) : key;
        }

        private void SetText(UnityEngine.UI.Text text, string key)
        {
            if (text != null)
            {
                text.text = Localize(key);
            }
        }
    }
}
