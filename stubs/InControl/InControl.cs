// Stand-in for InControl (an input library): the project imports its namespace and uses nothing from it.
namespace InControl { internal static class Placeholder { } }
