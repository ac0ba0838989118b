// Stand-in for the IGG terrain and DTerrain packages: the traffic code imports their namespaces and uses nothing from them.
namespace IGG.Terrain { internal static class Placeholder { } }

namespace DTerrain { internal static class Placeholder { } }
