// Stand-in for JetBrains.Annotations (code-analysis attributes): the project imports its namespace and uses nothing from it.
namespace JetBrains.Annotations { internal static class Placeholder { } }
