// Stand-in for the Unity UI Extensions library: two HUD panels import its namespace and use nothing from it.
namespace UnityEngine.UI.Extensions
{
    // A namespace with no type is not visible to another assembly; this one keeps the using lines valid.
    internal static class NamespaceAnchor { }
}
