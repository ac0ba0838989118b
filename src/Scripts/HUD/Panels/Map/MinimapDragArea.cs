/*
 * MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace TellaDor.HUD.Panels.Map
{
    public class MinimapDragArea : MonoBehaviour
    {
    }
}
