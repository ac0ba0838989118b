// The project's namespaces that the shovels' cycle counter imports and uses nothing from.
namespace TellaDor.Services.Input { }
namespace TellaDor.Sensors.VehicleSensing { }
