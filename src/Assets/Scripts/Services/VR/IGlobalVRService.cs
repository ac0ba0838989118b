/*
 * VR queries: whether VR is on, calibrated poses per piece, and a debug toggle for base stations.
 */
using UnityEngine;

namespace TellaDor.Services.VR
{
    public interface IGlobalVRService : IGlobalService
    {
        bool IsVR();

        Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece);

        Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece);

        void DebugBaseStations(bool show);
    }
}
