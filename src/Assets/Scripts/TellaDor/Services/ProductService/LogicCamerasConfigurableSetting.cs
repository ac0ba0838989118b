using UnityEngine;

namespace TellaDor.Services.ProductService
{
    /// <summary>The logic cameras' settings that the product sets for its number of screens; the camera services read it from the configuration.</summary>
    public class LogicCamerasConfigurableSetting : ScriptableObject
    {
    }
}
