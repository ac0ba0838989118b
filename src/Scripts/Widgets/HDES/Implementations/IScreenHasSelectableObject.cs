using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>A screen whose widgets the trainee selects: the one selected when it shows, and the last one selected.</summary>
    public interface IScreenHasSelectableObject
    {
        GameObject firstSelectableObject { get; set; }

        GameObject lastSelectedObject { get; set; }

        GameObject defaultSelectedObjectInScreen { get; }
    }
}
