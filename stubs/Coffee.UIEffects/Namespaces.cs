// Stand-in for the UIEffects package: the project imports these namespaces and uses nothing from them; each holds a placeholder so that the import resolves.
namespace Coffee.UIEffects { internal static class Placeholder { } }
