/*
 * Empty MonoBehaviour used as a marker; it holds no data or behaviour.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public class PieceDescriptor : MonoBehaviour
    {
    }
}
