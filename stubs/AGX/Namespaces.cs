// Stands in for AGX Dynamics / AGXUnity: namespaces that src imports and uses nothing from hold a placeholder.
namespace agxPowerLine.Driveline { internal static class Placeholder { } }
namespace AGXUnity.Rendering { internal static class Placeholder { } }
namespace AGXUnity.IO { internal static class Placeholder { } }
namespace Algoryx.Wheels.Agx { internal static class Placeholder { } }
