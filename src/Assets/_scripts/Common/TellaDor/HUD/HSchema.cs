/*
 * Sets a Text's alignment according to whether its whole string is one of a given set of exception
 * values.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Xml.Serialization;
using UnityEngine.UI;
using System.Linq;

namespace TellaDor
{
    #region HUD GENERIC DATA

    public static class HudUtils
    {
        public static readonly string[] BureauFontNumberExclusion = new string[] { "1" };

        public static void SetTextAnchorByNumbers(Text text, string[] numbers, TextAnchor textAnchorNormal, TextAnchor textAnchorException)
        {
            // The match is against the whole string, so with BureauFontNumberExclusion the text
            // "1" gets textAnchorException, while "11" or "10" get textAnchorNormal.
            text.alignment = numbers.Contains(text.text) ? textAnchorException : textAnchorNormal;
        }
    }


    #endregion
}
