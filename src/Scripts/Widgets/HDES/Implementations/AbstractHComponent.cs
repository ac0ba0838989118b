using UnityEngine;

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

        public virtual void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            ParentScreen = screen;
            Descriptor = descriptor;
        }

        public abstract void ShowComponent(object screenData);

        public virtual void HideComponent()
        {
            gameObject.SetActive(false);
        }

        protected virtual void Update()
        {
        }
    }
}
