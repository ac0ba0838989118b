/*
 * Finds the cameras under the main vehicle's rearview mirrors and switches them by side. A
 * mirror's side is the sign of its x in the interior's local space: negative is left, zero or
 * positive is right. Example: x -0.9 is left and x 0 is right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    public class RearviewService : IRearviewService
    {
        [Inject] private IVehicleService _vehicleService;

        public IEnumerable<Camera> GetRearviewCameras()
        {
            return Cameras(side => true);
        }

        public void SwitchLeftRearviews(bool enabled)
        {
            foreach (Camera camera in Cameras(side => side < 0f))
                camera.enabled = enabled;
        }

        public void SwitchRightRearviews(bool enabled)
        {
            foreach (Camera camera in Cameras(side => side >= 0f))
                camera.enabled = enabled;
        }

        private IEnumerable<Camera> Cameras(Func<float, bool> side)
        {
            InteriorDescriptor interior = _vehicleService.MainVehicle?.GetComponentInVehicle<InteriorDescriptor>();
            if (interior == null)
                return Enumerable.Empty<Camera>();
            // With no vehicle or interior, the result is empty. Cameras on inactive objects are
            // included. ToList makes the result a snapshot.
            return interior.rearviews
                .Where(rearview => rearview != null && side(interior.transform.InverseTransformPoint(rearview.position).x))
                .SelectMany(rearview => rearview.GetComponentsInChildren<Camera>(true)).ToList();
        }
    }
}
