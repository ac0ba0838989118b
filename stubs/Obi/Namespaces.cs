// Stand-in for the Obi physics package: the project imports these namespaces and uses nothing from them; each holds a placeholder so that the import resolves.
namespace Obi { internal static class Placeholder { } }
