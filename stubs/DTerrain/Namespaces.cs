// Stand-in for the DTerrain package: the traffic code imports this namespace and uses nothing from it; it holds a placeholder so that the import resolves.
namespace DTerrain { internal static class Placeholder { } }
