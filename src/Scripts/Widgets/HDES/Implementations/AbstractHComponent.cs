using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// The logic of a HUD component: its screen initializes it with its descriptor, the widgets that it fills in, and
    /// shows or hides it. Components run on the frame loop (Update) once their screen has created them.
    /// </summary>
    public abstract class AbstractHComponent : MonoBehaviour, IHComponent
    {
        public IHScreen ParentScreen { get; private set; }

        public IHComponentDescriptor Descriptor { get; private set; }

        public virtual string ComponentID => GetType().Name;

        /// <summary>The screen that initialized the component, as a component that keeps it sets it.</summary>
        protected IHScreen _screen;

        /// <summary>The HUD widgets that the component fills in.</summary>
        protected List<HWidget> hudElements = new List<HWidget>();

        /// <summary>The container that created the component, to create the panels that it loads.</summary>
        [Inject]
        protected DiContainer _container;

        /// <summary>The GUI service that shows the component's screen (none where the HUD is not installed).</summary>
        [InjectOptional]
        protected TellaDor.Services.IGUIService _guiService;

        public virtual void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            ParentScreen = screen;
            Descriptor = descriptor;
        }

        public abstract void ShowComponent(object screenData);

        /// <summary>Shows the component's view.</summary>
        public void ShowComponent()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideComponent()
        {
            gameObject.SetActive(false);
        }

        /// <summary>Initializes and shows the components of a panel that the component has loaded, each with the descriptor beside it, on its own screen.</summary>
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
