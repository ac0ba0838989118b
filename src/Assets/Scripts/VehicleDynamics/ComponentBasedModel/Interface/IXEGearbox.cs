/*
 * Extends the gearbox with R, N and F mode setters and with plain and progressive gear steps.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public  interface IXEGearbox : IGearbox
    {
        void SetRMode();
        void SetNMode();
        void SetFMode();
        void GearUp();
        void GearDown();
        void ProgressiveGearUp();
        void ProgressiveGearDown();
    }
}
