// Stand-in for the dynamic water plugin's native wrapper: the deformable terrain service imports its namespace and uses
// nothing from it; it holds a placeholder so that the import resolves.
namespace DynamicWaterNativeWrapper { internal static class Placeholder { } }
