/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class FilledBar : MonoBehaviour
    {
    }
}
