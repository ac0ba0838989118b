using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>Marks a widget of a scrolled list: the list's scroll view, which its component hands it.</summary>
    public class UIDragScrollView : MonoBehaviour
    {
        public ScrollRect scrollView;
    }
}
