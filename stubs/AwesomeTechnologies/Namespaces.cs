// Stand-in for Vegetation Studio: the project imports this namespace and uses nothing from it; it holds a placeholder so that the import resolves.
namespace AwesomeTechnologies.Common { internal static class Placeholder { } }
