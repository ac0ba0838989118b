using UnityEngine;

namespace TellaDor.Services.ProductService
{
    /// <summary>The number of screens of the installation, written in the configuration by the hardware service.</summary>
    public class ScreenNumberSetting : ScriptableObject
    {
        public ProductParams.TScreenNumber ScreenNumber;
    }
}
