/*
 * Instructor panel component with a collapsible category. Initialization hooks the category button
 * to toggle the option objects and the opening sprite, starts collapsed, and asks the subclass
 * whether the category is available. It asks again on every show. The open state lives in
 * categoryOpened and is changed only through SetCategoryOpened, which keeps the options and sprite
 * in step with it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public abstract class InstructorHComponent : AbstractHComponent
    {
        protected AbstractHComponentDescriptor.InstructorCategoryComponent category;

        protected bool categoryOpened;

        protected bool Available;

        /// <summary>
        /// Casts the descriptor to AbstractHComponentDescriptor, so any other descriptor type
        /// throws here. Without a category button the category stays collapsed, because nothing
        /// calls ToggleCategory.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            category = ((AbstractHComponentDescriptor) descriptor).CategoryComponent;
            if (category.CategoryButton != null)
            {
                category.CategoryButton.onClick.AddListener(ToggleCategory);
            }

            SetCategoryOpened(false);
            CheckCategoryAvailability();
        }

        /// <summary>
        /// Re-runs the availability check on each show, so the state can change between shows.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            CheckCategoryAvailability();
        }

        /// <summary>
        /// Hook for subclasses that does nothing by default.
        /// </summary>
        protected virtual void CheckCategoryAvailability()
        {
        }

        /// <summary>
        /// Only Toggle instances change; any other Selectable is left as it is.
        /// </summary>
        protected void ToggleVisualActivation(Selectable option, bool active)
        {
            if (option is Toggle toggle)
            {
                toggle.isOn = active;
            }
        }

        private void ToggleCategory()
        {
            SetCategoryOpened(!categoryOpened);
        }

        protected void SetCategoryOpened(bool opened)
        {
            categoryOpened = opened;
            // A null option array counts as empty, and null entries are skipped, so a partly
            // filled array is allowed.
            foreach (GameObject option in category.CategoryOptions ?? new GameObject[0])
            {
                if (option != null)
                {
                    option.SetActive(opened);
                }
            }

            if (category.OpeningSprite != null)
            {
                category.OpeningSprite.enabled = opened;
            }
        }
    }
}
