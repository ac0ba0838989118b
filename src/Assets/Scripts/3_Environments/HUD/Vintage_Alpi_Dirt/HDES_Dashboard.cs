/*
 * Holds dashboard gauge references: a needle transform, templates for value labels and separators,
 * day and night label colours, and optional target transforms. HDES_Speedometer and
 * HDES_Tachometer both extend it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Dashboard : AbstractHComponentDescriptor
    {
        public Transform _needleTransform;

        public Transform _valueLabelTemplateTransform;

        public Transform _separatorsTemplateTransform;

        public bool _changeDaytimeColor;

        public Color _labelColorDay;

        public Color _labelColorNight;

        /// <summary>
        /// A separate flag; the three target transforms below remain assignable whatever its value.
        /// </summary>
        public bool _hasTarget;

        public Transform TargetTransform;

        public Transform TargetUpTransform;

        public Transform TargetDownTransform;
    }
}
