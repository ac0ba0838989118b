// Stand-in for the SeguridadVial dynamic adverts library: the project imports this namespace and uses nothing from it; it holds a placeholder so that the import resolves.
namespace SeguridadVial.DynAdvert { internal static class Placeholder { } }
