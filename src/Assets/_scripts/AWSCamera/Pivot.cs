/*
 * Camera pivot component with an id and a list of offsets for each pivot type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public class Pivot : MonoBehaviour
    {
        public string Id;
        public List<PivotTypeIsUsed> PivotTypes = new List<PivotTypeIsUsed>();

        public bool IsUsedFor(PIVOT_TYPE type)
        {
            return PivotTypes.Exists(p => p.Type == type);
        }

        public PivotTypeIsUsed GetPivotTypeInfo(PIVOT_TYPE type)
        {
            // When the type is absent, returns a new entry with zero offsets without adding it to
            // the list.
            return PivotTypes.Find(p => p.Type == type) ?? new PivotTypeIsUsed { Type = type };
        }
    }
}
