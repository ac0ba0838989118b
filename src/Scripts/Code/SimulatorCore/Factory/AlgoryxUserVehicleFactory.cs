/*
 * Builds a user vehicle in two steps. Create looks up the piece collection for an id, asks it to
 * set itself up, and returns null. The assembled vehicle reaches the caller only through the
 * onInit callback once setup completes. Create and the completion handler share the stored pieces
 * and callback fields, so the handler works on whatever Create stored last.
 */
using TellaDor.Services;
using TellaDor.Vehicles;
using System;
using UnityEngine;
using Zenject;


namespace VehicleFactory
{
    public class AlgoryxUserVehicleFactory : IFactory<int, Action<IUserVehicle>, IUserVehicle>
    {
        private readonly IVehicleDatabaseService _databaseService;
        private readonly IGameObjectCreationService _goCreationService;

        private Action<IUserVehicle> _onActionCallback;

        private MotorVehiclePieceCollection _pieces;
        private VehicleDynamics.AlgoryxUserVehicle _usrVehicle;

        public AlgoryxUserVehicleFactory(IGameObjectCreationService goCreationService, IVehicleDatabaseService dbService)
        {
            _databaseService = dbService;
            _goCreationService = goCreationService;
        }

        public IUserVehicle Create(int vehicleId, Action<IUserVehicle> onInit)
        {
            _onActionCallback = onInit;
            _pieces = _databaseService.PiecesCollection.GetMotorVehiclePieceCollection(vehicleId);

            // HandleOnFactory is the completion handler that assembles the vehicle and passes it
            // to the stored callback.
            _pieces.Setup(_goCreationService, HandleOnFactory);

            return null;
        }

        private void HandleOnFactory()
        {
            _usrVehicle = _pieces.rootPrefab.Get<VehicleDynamics.AlgoryxUserVehicle>();

            _usrVehicle.Id = _pieces.id;
            VehicleDynamics.ComponentBasedModel.ConfigurableVehicle bioritePhysical = _pieces.physicsPrefab.Get<VehicleDynamics.ComponentBasedModel.ConfigurableVehicle>();
            _usrVehicle.Dynamics = bioritePhysical;
            // The physics object is parented under the root with zeroed local position and
            // rotation before Init is called on it.
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_usrVehicle.transform, bioritePhysical.transform);
            bioritePhysical.Init();
            GameObject go3dModel = bioritePhysical.transform.gameObject;

            VehicleDynamics.IVehicleRigidbody usrRigidbody = bioritePhysical.GetInteriorComponent<VehicleDynamics.IVehicleRigidbody>();

            CameraPivotDescritor cameraPivot = _pieces.cameraPivotPrefab.Get<CameraPivotDescritor>();
            var piece2DModel = go3dModel.GetComponent<PiecesParentDescriptor>();
            // The camera pivot goes under the descriptor's pieces parent when the model has one,
            // and otherwise directly under the model's own transform.
            if (piece2DModel != null)
            {
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(piece2DModel.piecesParent, cameraPivot.transform);
            }
            else
            {
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(go3dModel.transform, cameraPivot.transform);
            }
            _usrVehicle.Model3D = go3dModel;

            // Invoked last, so the receiver gets a vehicle whose Id, Dynamics, Model3D and camera
            // pivot are already set.
            _onActionCallback?.Invoke(_usrVehicle);
        }
    }
}
