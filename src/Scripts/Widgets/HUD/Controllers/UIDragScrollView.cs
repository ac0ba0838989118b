/*
 * Component holding a ScrollRect reference, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class UIDragScrollView : MonoBehaviour
    {
        public ScrollRect scrollView;
    }
}
