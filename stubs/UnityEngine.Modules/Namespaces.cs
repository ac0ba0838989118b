// Stand-in for Unity module namespaces that scripts import without using any of their types (navigation, assertions);
// each holds a placeholder, as a namespace with no type is not visible to another assembly.
namespace UnityEngine.AI { internal static class Placeholder { } }
namespace UnityEngine.Assertions { internal static class Placeholder { } }
