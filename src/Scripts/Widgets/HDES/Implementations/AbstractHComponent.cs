/*
 * Base for HUD components that a screen registers, initializes with itself and a descriptor, then
 * shows with data; hiding just deactivates the object. A component can also set up nested
 * components in a panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class AbstractHComponent : MonoBehaviour, IHComponent
    {
        public IHScreen ParentScreen { get; private set; }

        public IHComponentDescriptor Descriptor { get; private set; }

        public virtual string ComponentID => GetType().Name;

        protected IHScreen _screen;

        protected List<HWidget> hudElements = new List<HWidget>();

        [Inject]
        protected DiContainer _container;

        [InjectOptional]
        protected TellaDor.Services.IGUIService _guiService;

        public virtual void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            ParentScreen = screen;
            Descriptor = descriptor;
        }

        public abstract void ShowComponent(object screenData);

        /// <summary>
        /// Only activates the object; no data reaches the component.
        /// </summary>
        public void ShowComponent()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideComponent()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Each descriptor in the panel, inactive ones included, is paired with the component on
        /// its GameObject; unpaired ones are skipped. Found components join this component's parent
        /// screen, if any, get initialized with it and are shown at once with null data.
        /// </summary>
        protected void LoadDescriptorsToComponents(GameObject panel)
        {
            foreach (AbstractHComponentDescriptor descriptor in panel.GetComponentsInChildren<AbstractHComponentDescriptor>(true))
            {
                AbstractHComponent component = descriptor.GetComponent<AbstractHComponent>();
                if (component == null)
                {
                    continue;
                }

                ParentScreen?.RegisterComponent(component);
                component.InitializeComponent(ParentScreen, descriptor);
                component.ShowComponent(null);
            }
        }

        protected virtual void Update()
        {
        }
    }
}
