using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A component of the instructor's panels, shown under a category of the instructor's menu: the category's button
    /// opens and closes its options; each component says when its category is available.
    /// </summary>
    public abstract class InstructorHComponent : AbstractHComponent
    {
        protected AbstractHComponentDescriptor.InstructorCategoryComponent category;

        protected bool categoryOpened;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            category = ((AbstractHComponentDescriptor) descriptor).CategoryComponent;
            if (category.CategoryButton != null)
            {
                category.CategoryButton.onClick.AddListener(ToggleCategory);
            }

            SetCategoryOpened(false);
        }

        public override void ShowComponent(object screenData)
        {
            CheckCategoryAvailability();
        }

        /// <summary>Makes the category's button available when the exercise has what the component acts on.</summary>
        protected virtual void CheckCategoryAvailability()
        {
        }

        private void ToggleCategory()
        {
            SetCategoryOpened(!categoryOpened);
        }

        protected void SetCategoryOpened(bool opened)
        {
            categoryOpened = opened;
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
