/*
 * Base HUD screen over the components below it. InitializeScreen pairs each descriptor in its
 * hierarchy, inactive ones included, with the component on the same GameObject, registers it and
 * hands it this screen. ShowScreen activates the screen and shows every registered component with
 * the given data; single components can be shown or hidden by GameObject name.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public abstract class AbstractHScreen : MonoBehaviour, IHScreen, IScreenHasSelectableObject, IStackable
    {
        [SerializeField]
        protected int monitorIndex;

        [SerializeField]
        protected bool isVRScreen;

        [SerializeField]
        protected bool showMonitorBackground;

        [SerializeField]
        protected string materialBackgroundName;

        [SerializeField]
        protected GameObject defaultSelectedObject;

        [SerializeField]
        protected Transform rootPivot;

        /// <summary>
        /// Registration order, without duplicates; filled by InitializeScreen and by components
        /// loading nested panels.
        /// </summary>
        private readonly List<IHComponent> components = new List<IHComponent>();

        public bool DebugMode { get; set; }

        public bool IsVRScreen => isVRScreen;

        public bool StaticScreen { get; set; }

        public GameObject firstSelectableObject { get; set; }

        public GameObject lastSelectedObject { get; set; }

        public GameObject defaultSelectedObjectInScreen => defaultSelectedObject;

        public IEnumerable<IHComponent> Components => components;

        public virtual void InitializeScreen()
        {
            foreach (AbstractHComponentDescriptor descriptor in GetComponentsInChildren<AbstractHComponentDescriptor>(true))
            {
                AbstractHComponent component = descriptor.GetComponent<AbstractHComponent>();
                if (component == null)
                {
                    // Missing components are logged and skipped rather than stopping
                    // initialization.
                    Debug.LogWarning("HUD Screen " + name + ": descriptor " + descriptor.GetType().Name + " has no component");
                    continue;
                }

                RegisterComponent(component);
                component.InitializeComponent(this, descriptor);
                Debug.Log("HUD Screen " + name + ": " + component.GetType().Name + " initialized from " + descriptor.GetType().Name);
            }
        }

        public virtual void ShowScreen(object screenData)
        {
            gameObject.SetActive(true);
            // Iterates a copy because a component's ShowComponent may register nested components
            // into this list, which would break enumeration.
            foreach (IHComponent component in components.ToList())
            {
                component.ShowComponent(screenData);
            }
        }

        /// <summary>
        /// Deactivates only the screen; components get no HideComponent call and keep their own
        /// active state.
        /// </summary>
        public virtual void HideScreen()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Stack moves only toggle activity, without ShowScreen, so components are not shown again
        /// with data.
        /// </summary>
        public void GoBack()
        {
            gameObject.SetActive(false);
        }

        public void GoFront()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Activates the component's object before ShowComponent(null), so it is shown without
        /// screen data; unknown ids do nothing.
        /// </summary>
        public void ShowComponent(string id)
        {
            IHComponent component = FindComponent(id);
            if (component != null)
            {
                ((Component) component).gameObject.SetActive(true);
                component.ShowComponent(null);
            }
        }

        public void HideComponent(string id)
        {
            FindComponent(id)?.HideComponent();
        }

        private IHComponent FindComponent(string id)
        {
            // The first registered component whose GameObject name equals id; destroyed components
            // fail Unity's null check and are skipped.
            return components.FirstOrDefault(c => c is Component behaviour && behaviour != null && behaviour.gameObject.name == id);
        }

        public void RegisterComponent(IHComponent component)
        {
            // Prevents double entries, e.g. a nested component found both by InitializeScreen and
            // by its parent's panel loading.
            if (!components.Contains(component))
            {
                components.Add(component);
            }
        }

        public bool MustShowMonitorBackground()
        {
            return showMonitorBackground;
        }

        public string GetMaterialBackgroundName()
        {
            return materialBackgroundName;
        }

        public int GetMonitorIndexForThisScreen()
        {
            return monitorIndex;
        }

        public Transform GetRootPivot()
        {
            // Falls back to the screen's own transform when no pivot is set.
            return rootPivot != null ? rootPivot : transform;
        }

        public void Positionate(List<HUDMonitor> monitors)
        {
            // Placement goes to the static helper with this screen's monitor index.
            AbstractStateMachineGUIService.PositionateInMonitor(transform, monitorIndex, monitors);
        }
    }
}
