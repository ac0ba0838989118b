using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>A place for the cameras on a machine or in the scenery.</summary>
    public class Pivot : MonoBehaviour
    {
    }
}
