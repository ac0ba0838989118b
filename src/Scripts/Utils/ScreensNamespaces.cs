// Namespaces of the project that the free-practice menu imports and that hold nothing it uses: declared so that the
// imports resolve.
namespace TellaDor.Controllers.DataCollection.Aar { }
namespace TellaDor.Controllers.StandAlone.DataCollection.Aar { }
namespace TellaDor.Controllers.StandAlone.DataCollection.Feedback { }
namespace TellaDor.Controllers.StandAlone.DataCollection.Measurement { }
namespace TellaDor.Controllers.StandAlone.Replay { }
namespace TellaDor.Controllers.TimeControl { }
namespace TellaDor.Controllers.Weather { }
namespace TellaDor.Controllers.WorldEvents { }
namespace TellaDor.Core.Hud { }
namespace TellaDor.Services.Gui { }
