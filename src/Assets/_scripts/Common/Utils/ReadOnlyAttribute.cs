/*
 * Marker property attribute, allowed only on fields and carrying no data.
 */
using System;
using UnityEngine;

namespace Assets.tellador.CommonTools.Utils
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
