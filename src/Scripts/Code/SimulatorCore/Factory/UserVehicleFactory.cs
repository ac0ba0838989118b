/*
 * Creates the user's vehicle from its database id by one of two routes. A vehicle without a usable
 * 3D model prefab goes to AlgoryxUserVehicleFactory, whose result is returned directly. Any other
 * vehicle is built asynchronously after its piece collection is set up, is delivered only through
 * onInit, and Create returns null for it.
 */
using System;
using TellaDor.Services;
using TellaDor.Vehicles;
using Zenject;

namespace VehicleFactory
{
    public class UserVehicleFactory : IFactory<int, Action<IUserVehicle>, IUserVehicle>
    {
        private readonly IVehicleDatabaseService _databaseService;
        private readonly IGameObjectCreationService _goCreationService;
        private readonly DiContainer _container;
        private readonly AlgoryxUserVehicleFactory _algoryxFactory;

        public UserVehicleFactory(IGameObjectCreationService goCreationService, IVehicleDatabaseService dbService, DiContainer container)
        {
            _databaseService = dbService;
            _goCreationService = goCreationService;
            _container = container;
            _algoryxFactory = new AlgoryxUserVehicleFactory(goCreationService, dbService);
        }

        public IUserVehicle Create(int vehicleId, Action<IUserVehicle> onInit)
        {
            MotorVehiclePieceCollection pieces = _databaseService.PiecesCollection.GetMotorVehiclePieceCollection(vehicleId);
            // A model prefab whose instantiateFrom is None counts as missing, the same as a null
            // prefab.
            if (pieces.model3DPrefab == null || pieces.model3DPrefab.instantiateFrom == VehiclePiece.InstantiateFrom.None)
            {
                return _algoryxFactory.Create(vehicleId, onInit);
            }

            pieces.Setup(_goCreationService, () =>
            {
                // A fresh factory with default parsed and serialized settings is built only after
                // the pieces finish setting up.
                var factory = new TellaDor.Vehicles.VehicleFactory.VehicleFactory(pieces, new ParsedSettings(), new VehicleDynamics.SerializedSettings(), _container);
                BaseUserVehicle userVehicle = pieces.rootPrefab.Get<BaseUserVehicle>();
                // Initialize receives only the new factory; the other four arguments are passed as
                // null.
                userVehicle.Initialize(null, factory, null, null, null);
                onInit?.Invoke(userVehicle);
            });
            return null;
        }
    }
}
