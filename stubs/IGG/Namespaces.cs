// Stand-in for the IGG terrain package: the traffic code imports this namespace and uses nothing from it; it holds a placeholder so that the import resolves.
namespace IGG.Terrain { internal static class Placeholder { } }
