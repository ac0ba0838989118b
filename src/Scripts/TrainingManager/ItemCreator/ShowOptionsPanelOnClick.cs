/*
 * On a click on this object's collider, toggles the first ItemController below it, inactive ones
 * included, on or off.
 */
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class ShowOptionsPanelOnClick : MonoBehaviour
    {
        private void OnMouseDown()
        {
            ItemController panel = GetComponentInChildren<ItemController>(true);
            // The search includes this object itself, which is skipped so the clickable object
            // never hides itself.
            if (panel != null && panel.gameObject != gameObject)
            {
                panel.gameObject.SetActive(!panel.gameObject.activeSelf);
            }
        }
    }
}
