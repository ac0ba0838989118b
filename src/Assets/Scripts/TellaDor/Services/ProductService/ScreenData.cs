/*
 * Serializable map from screen number to setting assets, with a typed lookup of the first match.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.ProductService
{
    [Serializable]
    public class ScreenData
    {
        public SerializableDictionary<ProductParams.TScreenNumber, List<ScriptableObject>> settingsByScreenNumber =
            new SerializableDictionary<ProductParams.TScreenNumber, List<ScriptableObject>>();

        public T GetSetting<T>(ProductParams.TScreenNumber screenNumber) where T : ScriptableObject
        {
            List<ScriptableObject> settings;
            if (!settingsByScreenNumber.TryGetValue(screenNumber, out settings))
                return null;

            // Returns the first entry that is a T or derives from it. Null or destroyed entries
            // fail Unity's != null test and are skipped. A screen with no list, or with no match,
            // gives null.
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
