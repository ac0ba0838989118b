// Stand-in for Slash's Data Bind for Unity: the project imports this namespace and uses nothing from it; it holds a placeholder so that the import resolves.
namespace Slash.Unity.DataBind.Core.Presentation { internal static class Placeholder { } }
