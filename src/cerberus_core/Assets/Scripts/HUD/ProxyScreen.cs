/*
 * Presents several screen prefabs as one screen. Each named prefab is created lazily through the
 * GUI service, stored by name, and given every show, hide, navigation and component call in turn.
 * Selection and background queries are answered by the first stored screen. Screens that implement
 * ICanShowMessages are kept in a second list that receives message calls. A prefab whose
 * GameObject comes back null or inactive is not stored, so every later call tries to create it
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.HUD {
	public class ProxyScreen : IHScreen, IScreenHasSelectableObject, IStackable, ICanShowMessages {
		/// <summary>
		/// The created screens that implement ICanShowMessages, added in creation order by
		/// CreateScreen.
		/// </summary>
		readonly List<ICanShowMessages> canShowMessageScreens;
		/// <summary>
		/// Keyed by prefab name; only screens created successfully are added.
		/// </summary>
		public Dictionary<string, AbstractHScreen> m_screens;

		private TellaDor.Services.IGUIService _guiManager;
		private string[] _prefabsNames;

		public bool DebugMode { get; set; }

		/// <summary>
		/// Get-only and never assigned here, so it stays false; Positionate checks each inner
		/// screen's own IsVRScreen instead.
		/// </summary>
		public bool IsVRScreen { get; }

		public bool StaticScreen { get; set; }

		/// <summary>
		/// The setter discards the value; reads always come from defaultScreen.
		/// </summary>
		public GameObject firstSelectableObject {
			get { return defaultScreen.firstSelectableObject; }
			set { }
		}

		public GameObject lastSelectedObject {
			get { return defaultScreen.lastSelectedObject; }
			set { }
		}

		public GameObject defaultSelectedObjectInScreen {
			get { return defaultScreen.defaultSelectedObjectInScreen; }
		}

		/// <summary>
		/// The first entry of the screens array; if no screen has been created yet, the array is
		/// empty and indexing throws.
		/// </summary>
		public AbstractHScreen defaultScreen {
			get { return screens[0]; }
		}

		/// <summary>
		/// Builds a new array from the dictionary values on each read.
		/// </summary>
		public AbstractHScreen[] screens {
			get { return m_screens.Values.ToArray(); }
		}

		public ProxyScreen(TellaDor.Services.IGUIService guiManager, string[] prefabsNames)
		{
			_guiManager = guiManager;
			_prefabsNames = prefabsNames;
			// Both collections are sized to the number of prefab names; a null prefabsNames throws
			// here.
			m_screens = new Dictionary<string, AbstractHScreen>(prefabsNames.Length);
			canShowMessageScreens = new List<ICanShowMessages>(prefabsNames.Length);
		}

		/// <summary>
		/// Creates only the names not yet stored, so repeated calls do not create duplicates.
		/// </summary>
		public virtual void InitializeScreen() {
			for (int i = 0; i < _prefabsNames.Length; i++) {
				if (!m_screens.ContainsKey(_prefabsNames[i])) {
					CreateScreen(_prefabsNames[i]);
				}
			}
		}

		/// <summary>
		/// Creates any missing screens, shows each with the same data, and then selects the default
		/// object through EventSystem.current. Reading defaultSelectedObjectInScreen goes through
		/// defaultScreen, which throws if no screen could be created.
		/// </summary>
		public void ShowScreen(object screenData) {
			for (int i = 0; i < _prefabsNames.Length; i++) {
				AbstractHScreen screen = GetOrCreateScreen(i);
				if (screen != null) {
					screen.ShowScreen(screenData);
				}
			}

			if (defaultSelectedObjectInScreen != null) {
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(defaultSelectedObjectInScreen);
			}
		}

		/// <summary>
		/// Returns null when CreateScreen fails, and callers skip null results.
		/// </summary>
		private AbstractHScreen GetOrCreateScreen(int i)
		{
			AbstractHScreen screen;
			var prefabName = _prefabsNames[i];
			if (!m_screens.ContainsKey(prefabName)) {
				screen = CreateScreen(prefabName);
			}
			else {
				screen = m_screens[prefabName];
			}

			return screen;
		}

		/// <summary>
		/// Hiding, like the other broadcasts, also creates screens that do not exist yet before
		/// calling them.
		/// </summary>
		public void HideScreen()
		{
			for (int i = 0; i < _prefabsNames.Length; i++) {
				AbstractHScreen screen = GetOrCreateScreen(i);
				if (screen != null) {
					screen.HideScreen();
				}
			}
		}

		public void GoBack()
		{
			for (int i = 0; i < _prefabsNames.Length; i++) {
				AbstractHScreen screen = GetOrCreateScreen(i);
				if (screen != null) {
					screen.GoBack();
				}
			}
		}

		public void GoFront()
		{
			for (int i = 0; i < _prefabsNames.Length; i++) {
				AbstractHScreen screen = GetOrCreateScreen(i);
				if (screen != null) {
					screen.GoFront();
				}
			}
		}

		public void ShowComponent(string id)
		{
			for (int i = 0; i < _prefabsNames.Length; i++) {
				AbstractHScreen screen = GetOrCreateScreen(i);
				if (screen != null) {
					screen.ShowComponent(id);
				}
			}
		}

		public void HideComponent(string id)
		{
			for (int i = 0; i < _prefabsNames.Length; i++) {
				AbstractHScreen screen = GetOrCreateScreen(i);
				if (screen != null) {
					screen.HideComponent(id);
				}
			}
		}

		public bool MustShowMonitorBackground()
		{
			return defaultScreen.MustShowMonitorBackground();
		}

		public string GetMaterialBackgroundName()
		{
			return defaultScreen.GetMaterialBackgroundName();
		}

		public void RegisterComponent(IHComponent component)
		{
			for (int i = 0; i < _prefabsNames.Length; i++) {
				AbstractHScreen screen = GetOrCreateScreen(i);
				if (screen != null) {
					screen.RegisterComponent(component);
				}
			}
		}

		[System.Obsolete("Usar ShowMessage(IHUDMessage)")]
		public void ShowMessage()
		{
			canShowMessageScreens.RemoveAllNulls();
			for (int i = 0; i < canShowMessageScreens.Count; i++) {
				canShowMessageScreens[i].ShowMessage();
			}
		}

		[System.Obsolete("Usar ShowMessage(IHUDMessage)")]
		public void ShowMessage(string message)
		{
			canShowMessageScreens.RemoveAllNulls();
			for (int i = 0; i < canShowMessageScreens.Count; i++) {
				canShowMessageScreens[i].ShowMessage(message);
			}
		}

		public void ShowMessage(IHUDMessage message)
		{
			canShowMessageScreens.RemoveAllNulls();
			for (int i = 0; i < canShowMessageScreens.Count; i++) {
				canShowMessageScreens[i].ShowMessage(message);
			}
		}

		public void HideMessage()
		{
			for (int i = 0; i < canShowMessageScreens.Count; i++) {
				canShowMessageScreens[i].HideMessage();
			}
		}

		public void HideMessage(IHUDMessage message)
		{
			for (int i = 0; i < canShowMessageScreens.Count; i++) {
				canShowMessageScreens[i].HideMessage(message);
			}
		}

		/// <summary>
		/// The GUI service must return a GameObject that is active itself and carries an
		/// AbstractHScreen; without that component InitializeScreen throws. Dictionary.Add throws
		/// on a duplicate name, which callers avoid by checking ContainsKey first. On failure,
		/// nothing is stored and null is returned.
		/// </summary>
		private AbstractHScreen CreateScreen(string prefabName)
		{
			AbstractHScreen abstractHScreen = null;
			GameObject go = _guiManager.CreateScreen(prefabName);
			if (go != null && go.activeSelf) {
				abstractHScreen = go.GetComponent<AbstractHScreen>();
				abstractHScreen.InitializeScreen();
				m_screens.Add(prefabName, abstractHScreen);
				ICanShowMessages screen = abstractHScreen as ICanShowMessages;
				if (screen != null) {
					canShowMessageScreens.Add(screen);
				}
			}
			return abstractHScreen;
		}

		/// <summary>
		/// Always -1; the inner screens report their own monitor indices in Positionate.
		/// </summary>
		public int GetMonitorIndexForThisScreen()
		{
            return -1;
		}

		/// <summary>
		/// A non-VR screen is placed on the monitor given by its own index; a VR screen is
		/// reparented under its root pivot.
		/// </summary>
		public void Positionate(List<HUDMonitor> monitors)
		{
			foreach (var screen in m_screens.Values) {
				if (screen != null) {
					if (!screen.IsVRScreen) {
						TellaDor.Services.AbstractStateMachineGUIService.PositionateInMonitor(screen.transform, screen.GetMonitorIndexForThisScreen(), monitors);
					} else {
						SetVRPivot(screen.GetRootPivot().gameObject, screen.gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Assigning parent keeps the world pose and changes the local values. Restoring the saved
		/// local position, rotation and scale afterward keeps the same offset from the pivot that
		/// the instance had from its former parent.
		/// </summary>
		private void SetVRPivot(GameObject vrPivot, GameObject instance)
		{
			var position = instance.transform.localPosition;
			var rotation = instance.transform.localRotation;
			var scale = instance.transform.localScale;

			instance.transform.parent = vrPivot.transform;
			instance.transform.localPosition = position;
			instance.transform.localRotation = rotation;
			instance.transform.localScale = scale;
		}
	}
}
