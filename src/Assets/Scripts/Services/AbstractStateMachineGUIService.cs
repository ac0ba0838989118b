/*
 * Shows GUI screens as a stack. ShowScreen loads a screen by id on first use, sends the screen on
 * top to the back and pushes the new one. HideScreen pops the top screen and brings the next one
 * to the front. Loaded screens are cached by id, and the stack holds the ones on display; both are
 * private, so every change goes through these two methods.
 */
using System.Collections.Generic;
using TellaDor.HUD;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public abstract class AbstractStateMachineGUIService : MonoService
    {
        [SerializeField]
        protected List<HUDMonitor> monitors = new List<HUDMonitor>();

        [SerializeField]
        protected List<ScreenReference> screens = new List<ScreenReference>();

        [Inject]
        protected DiContainer container;

        /// <summary>
        /// Screens loaded so far, by id. An entry is dropped and rebuilt when its screen is shown
        /// again while another screen is on top.
        /// </summary>
        private readonly Dictionary<string, ProxyScreen> loadedScreens = new Dictionary<string, ProxyScreen>();

        /// <summary>
        /// Screens on display, top first. No screen appears twice, because a screen already on top
        /// is never pushed again.
        /// </summary>
        private readonly Stack<ProxyScreen> shownScreens = new Stack<ProxyScreen>();

        public List<HUDMonitor> GetMonitors => monitors;

        public IHScreen CurrentScreen => shownScreens.Count > 0 ? shownScreens.Peek() : null;

        public GameObject CreateScreen(string prefabName)
        {
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("GUIService Screen prefab not found: " + prefabName);
                return null;
            }

            // The container instantiates the prefab so that the new screen's dependencies are
            // injected. Parenting without keeping world position keeps the prefab's local layout.
            GameObject screen = container.InstantiatePrefab(prefab);
            screen.name = prefab.name;
            screen.transform.SetParent(transform, false);
            return screen;
        }

        public bool ShowScreen(string id, object screenData)
        {
            ScreenReference reference = screens.Find(screen => screen.id == id);
            if (reference == null)
            {
                Debug.LogWarning("GUIService No screen " + id);
                return false;
            }

            // A screen shown again after another is loaded again, so that it works as the first time (the old one stops listening at once)
            if (loadedScreens.TryGetValue(id, out ProxyScreen screen) && CurrentScreen != screen)
            {
                foreach (AbstractHScreen loaded in screen.screens)
                {
                    DestroyImmediate(loaded.gameObject);
                }

                // Rebuilds the stack without the destroyed screen. The copy lists the screens top
                // first, so it is reversed before being pushed back. Example: stack A (top), B, C;
                // removing B gives A, C, which reversed is C, A, and pushing that back leaves A on
                // top.
                List<ProxyScreen> others = new List<ProxyScreen>(shownScreens);
                others.Remove(screen);
                others.Reverse();
                shownScreens.Clear();
                others.ForEach(shownScreens.Push);
                loadedScreens.Remove(id);
            }

            if (!loadedScreens.TryGetValue(id, out screen))
            {
                screen = new ProxyScreen((IGUIService) this, reference.prefabPath);
                screen.InitializeScreen();
                screen.Positionate(monitors);
                loadedScreens.Add(id, screen);
                Debug.Log("GUIService Screen " + id + " loaded: " + string.Join(", ", reference.prefabPath));
            }

            // The screen on top is sent back before the new one covers it. A screen that is
            // already on top is neither sent back nor pushed; it is only shown again with the new
            // data.
            if (shownScreens.Count > 0 && shownScreens.Peek() != screen)
            {
                shownScreens.Peek().GoBack();
            }

            if (shownScreens.Count == 0 || shownScreens.Peek() != screen)
            {
                shownScreens.Push(screen);
            }

            screen.ShowScreen(screenData);
            return true;
        }

        public void HideScreen()
        {
            if (shownScreens.Count == 0)
            {
                return;
            }

            shownScreens.Pop().HideScreen();
            if (shownScreens.Count > 0)
            {
                shownScreens.Peek().GoFront();
            }
        }

        public static void PositionateInMonitor(Transform screen, int monitorIndex, List<HUDMonitor> monitors)
        {
            // A null list or an index outside the list leaves the screen where it is.
            if (monitors != null && monitorIndex >= 0 && monitorIndex < monitors.Count)
            {
                screen.localPosition = monitors[monitorIndex].m_localPosition;
            }
        }
    }
}
