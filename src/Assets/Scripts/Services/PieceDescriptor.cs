using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>A piece that goes with a passenger, under it (a wheelchair...): the replay puts it back under its passenger.</summary>
    public class PieceDescriptor : MonoBehaviour
    {
    }
}
