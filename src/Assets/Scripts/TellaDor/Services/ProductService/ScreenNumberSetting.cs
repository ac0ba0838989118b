/*
 * A ScriptableObject asset that holds a single product screen-number value.
 */
using UnityEngine;

namespace TellaDor.Services.ProductService
{
    public class ScreenNumberSetting : ScriptableObject
    {
        public ProductParams.TScreenNumber ScreenNumber;
    }
}
