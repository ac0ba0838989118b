using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// Tells whether the simulator runs with a virtual-reality headset, and where the cockpit's pieces were calibrated
    /// to stand (CalibrableObject.INVALID_POSITION for a piece that was not calibrated).
    /// </summary>
    public interface IGlobalVRService : IGlobalService
    {
        bool IsVR();

        /// <summary>The calibrated local position of the piece.</summary>
        Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece);

        /// <summary>The calibrated local rotation of the piece, as Euler angles.</summary>
        Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece);

        /// <summary>Shows or hides the tracking base stations, as the calibration does while it looks for the controllers.</summary>
        void DebugBaseStations(bool show);
    }
}
