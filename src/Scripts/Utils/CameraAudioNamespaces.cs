// Namespaces of the project that the camera and audio files import and that hold nothing those files use: declared so
// that the imports resolve.
namespace TellaDor.RetroSpectivaHUD { }
namespace TellaDor.CerberusAWS { }
namespace TellaDor.PerformanceAnalysis.Log { }
namespace Common.Captions { }
namespace TellaDor.Exercise { }
namespace TellaDor.Context { }
namespace SpritesManagement { }
namespace TellaDor.T2D { }
namespace VehiclePart.Part { }
namespace TellaDor.Inputs { }
namespace SimulatorServices { }
namespace TellaDor.Utils.Debugging { }
namespace TellaDor.EventHandling { }
namespace AudioManagerNamespace { }
namespace TellaDor.Corosinc { }
namespace TellaDor.Performance { }
namespace VehiclePart.Computer { }
namespace TellaDor.Services.CollectionConfig { }
namespace TellaDor.Services.FunctionalitiesView { }
