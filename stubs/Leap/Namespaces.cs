// Stand-in for the Leap Motion SDK: the project imports these namespaces and uses nothing from them; each holds a placeholder so that the import resolves.
namespace Leap.Unity { internal static class Placeholder { } }
