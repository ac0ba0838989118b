// Namespaces of the project that some of its files import and that hold nothing those files use: declared so that
// the imports resolve.
namespace TellaDor.Util { }
namespace TellaDor.ObjectManagement { }
namespace Assets.tellador.Scripts { }
namespace VehicleDynamics.Engines { }
namespace Telecabina { }
namespace AggregateLesson.Map { }
namespace TellaDor.Core.Interfaces { }
namespace TellaDor.Maths { }
namespace TellaDor.Exercise.Config { }
namespace TellaDor.FSM { }
namespace TellaDor.UserInput { }
namespace TellaDor.ExamModes { }
namespace TellaDor.Util.Extensions { }
namespace TellaDor.SimulatorModes.Replay { }
namespace TellaDor.Services.SceneryService { }
