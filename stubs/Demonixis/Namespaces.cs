// Stand-in for Demonixis' Unity toolkit: the project imports its namespace and uses nothing from it; it holds a placeholder so that the import resolves.
namespace Demonixis { internal static class Placeholder { } }
