// Stand-in for Unity module namespaces that scripts import without using any of their types (navigation, assertions).
namespace UnityEngine.AI { }
namespace UnityEngine.Assertions { }
