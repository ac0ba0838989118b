using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// A place for the cameras on a machine or in the scenery, under its CameraPivotDescritor: its Id names it (a
    /// localization key for the external views) and its pivot types say which views it serves and with what offsets.
    /// </summary>
    public class Pivot : MonoBehaviour
    {
        public string Id;
        public List<PivotTypeIsUsed> PivotTypes = new List<PivotTypeIsUsed>();

        public bool IsUsedFor(PIVOT_TYPE type)
        {
            return PivotTypes.Exists(p => p.Type == type);
        }

        /// <summary>The offsets of the camera at this pivot for the type; none when the pivot does not serve it.</summary>
        public PivotTypeIsUsed GetPivotTypeInfo(PIVOT_TYPE type)
        {
            return PivotTypes.Find(p => p.Type == type) ?? new PivotTypeIsUsed { Type = type };
        }
    }
}
