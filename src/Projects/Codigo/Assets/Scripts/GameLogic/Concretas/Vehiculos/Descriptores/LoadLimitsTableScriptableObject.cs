/*
 * Empty ScriptableObject type that declares no data of its own.
 */
using UnityEngine;

public class LoadLimitsTableScriptableObject : ScriptableObject
{
}
