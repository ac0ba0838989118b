using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>Shows or hides the options panel under an item of the training manager's editor when the author clicks it.</summary>
    public class ShowOptionsPanelOnClick : MonoBehaviour
    {
        private void OnMouseDown()
        {
            ItemController panel = GetComponentInChildren<ItemController>(true);
            if (panel != null && panel.gameObject != gameObject)
            {
                panel.gameObject.SetActive(!panel.gameObject.activeSelf);
            }
        }
    }
}
