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
        private TellaDor.Vehicles.VehicleFactory.VehicleFactory motorVehicleFactory;

        public VehicleFactoryService(IVehicleService vehicleService, IVehicleDatabaseService databaseService, DiContainer container)
        {
            this.vehicleService = vehicleService;
            this.databaseService = databaseService;
            this.container = container;
        }

        public TellaDor.Vehicles.VehicleFactory.VehicleFactory MotorVehicleFactory
        {
            get
            {
                if (motorVehicleFactory == null && vehicleService.StaticInfo != null)
                {
                    var pieces = databaseService.PiecesCollection.GetMotorVehiclePieceCollection(vehicleService.StaticInfo.UserVehicle.id);
                    motorVehicleFactory = new TellaDor.Vehicles.VehicleFactory.VehicleFactory(pieces, new ParsedSettings(), new SerializedSettings(), container);
                }
                return motorVehicleFactory;
            }
        }

        public TrailerFactory[] TrailerFactories { get; } = new TrailerFactory[0];
    }
}
