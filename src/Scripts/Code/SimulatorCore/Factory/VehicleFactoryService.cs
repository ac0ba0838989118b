/*
 * Lazily builds and caches the factories for the current user vehicle. Both properties wait until
 * the vehicle service has static info, then look up pieces in the database by the user vehicle's
 * id. The motor vehicle gets one piece collection, and every trailer collection with that same id
 * gets its own factory. Once built, results are kept, so a later change of vehicle is not picked
 * up.
 */
using System.Linq;
using TellaDor.Services;
using TellaDor.Vehicles.VehicleFactory;
using VehicleDynamics;
using Zenject;

namespace VehicleFactory
{
    public class VehicleFactoryService : IVehicleFactoryService
    {
        private readonly IVehicleService vehicleService;
        private readonly IVehicleDatabaseService databaseService;
        private readonly DiContainer container;
        private readonly IGameObjectCreationService creationService;
        private TellaDor.Vehicles.VehicleFactory.VehicleFactory motorVehicleFactory;
        private TrailerFactory[] trailerFactories;

        public VehicleFactoryService(IVehicleService vehicleService, IVehicleDatabaseService databaseService, DiContainer container, IGameObjectCreationService creationService)
        {
            this.vehicleService = vehicleService;
            this.databaseService = databaseService;
            this.container = container;
            this.creationService = creationService;
        }

        public TellaDor.Vehicles.VehicleFactory.VehicleFactory MotorVehicleFactory
        {
            get
            {
                // Until StaticInfo exists this returns null and retries on the next read; after
                // that, the built factory is returned every time.
                if (motorVehicleFactory == null && vehicleService.StaticInfo != null)
                {
                    var pieces = databaseService.PiecesCollection.GetMotorVehiclePieceCollection(vehicleService.StaticInfo.UserVehicle.id);
                    motorVehicleFactory = new TellaDor.Vehicles.VehicleFactory.VehicleFactory(pieces, new ParsedSettings(), new SerializedSettings(), container);
                }
                return motorVehicleFactory;
            }
        }

        // The trailers of the database's pieces with the vehicle's id, in their order behind it
        public TrailerFactory[] TrailerFactories
        {
            get
            {
                if (trailerFactories == null && vehicleService.StaticInfo != null)
                {
                    // Trailers are matched on the motor vehicle's id, so vehicle id 7 collects
                    // every trailer collection whose id is 7.
                    var pieces = databaseService.PiecesCollection.Trailers.Where(trailer => trailer.id == vehicleService.StaticInfo.UserVehicle.id).ToArray();
                    foreach (var trailer in pieces)
                        trailer.Setup(creationService, null);
                    trailerFactories = pieces.Select(trailer => new TrailerFactory(trailer, new ParsedSettings(), new SerializedSettings(), container)).ToArray();
                }
                // Before StaticInfo exists, a new empty array is returned and nothing is cached.
                // An empty match is cached as an empty array.
                return trailerFactories ?? new TrailerFactory[0];
            }
        }
    }
}
