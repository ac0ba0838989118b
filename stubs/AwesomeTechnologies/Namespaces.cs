// Stand-in for Vegetation Studio: the project imports these namespaces and uses nothing from them; each holds a placeholder so that the import resolves.
namespace AwesomeTechnologies.Common { internal static class Placeholder { } }
namespace AwesomeTechnologies.Vegetation.PersistentStorage { internal static class Placeholder { } }
namespace AwesomeTechnologies.VegetationStudio { internal static class Placeholder { } }
namespace AwesomeTechnologies.VegetationSystem { internal static class Placeholder { } }
