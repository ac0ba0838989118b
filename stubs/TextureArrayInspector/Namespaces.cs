// Stand-in for the TextureArrayInspector package: the project imports these namespaces and uses nothing from them; each holds a placeholder so that the import resolves.
namespace TextureArrayInspector { internal static class Placeholder { } }
