using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.ProductService
{
    /// <summary>The settings of a product for each number of screens (screen number, logic cameras, special screens...).</summary>
    [Serializable]
    public class ScreenData
    {
        public SerializableDictionary<ProductParams.TScreenNumber, List<ScriptableObject>> settingsByScreenNumber =
            new SerializableDictionary<ProductParams.TScreenNumber, List<ScriptableObject>>();

        /// <summary>The setting of type T for that number of screens; null when there is none.</summary>
        public T GetSetting<T>(ProductParams.TScreenNumber screenNumber) where T : ScriptableObject
        {
            List<ScriptableObject> settings;
            if (!settingsByScreenNumber.TryGetValue(screenNumber, out settings))
                return null;

            foreach (ScriptableObject setting in settings)
            {
                T typedSetting = setting as T;
                if (typedSetting != null)
                    return typedSetting;
            }

            return null;
        }
    }
}
