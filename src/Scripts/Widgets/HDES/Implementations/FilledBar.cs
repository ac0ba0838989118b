using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>A bar widget of the HUD, filled as far as its value goes.</summary>
    public class FilledBar : MonoBehaviour
    {
    }
}
