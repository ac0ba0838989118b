/*
 * Serializable set of VehiclePiece slots shared by motor vehicles and trailers, covering the root
 * and physics pieces, 3D model, cargo, rear joint and lights.
 */
using System;
using UnityEngine;

namespace VehicleFactory {
  [Serializable]
  public abstract class VehiclePieceCollection : BaseVehiclePieceCollection
  {
    public VehiclePiece rootPrefab;
    public VehiclePiece physicsPrefab;

    public VehiclePiece model3DPrefab;
    public VehiclePiece cargoPrefab;
    public VehiclePiece behindJointPrefab;
    public VehiclePiece lightsPrefab;
  }
}
