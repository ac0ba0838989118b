// Stand-in for the PLUME recording toolkit: the project imports these namespaces and uses nothing from them; each holds a placeholder so that the import resolves.
namespace PLUME { internal static class Placeholder { } }
namespace PLUME.Sim.Components { internal static class Placeholder { } }
namespace PLUME.Sim.Inputs { internal static class Placeholder { } }
