/*
 * FallOff sets the flag and raises OnFallOff. While the flag holds, Lie runs in each before-blocks
 * update of the vehicle and overwrites its inputs. GetUp clears the flag and raises OnGetUp only
 * at speed 0.1 or below.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    // The rider's fall from the motorcycle: its engine stops and it slides to a stop without throttle; the rider gets
    // up once it lies still.
    public class FallOffController : MonoBehaviour, IFallOff, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;

        public bool IsFallOff { get; private set; }

        public event Action OnFallOff;
        public event Action OnGetUp;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            vehicle.onBeforeUpdateBlocks += Lie;
        }

        public void FallOff()
        {
            // No guard: calling again while down raises OnFallOff again.
            IsFallOff = true;
            OnFallOff?.Invoke();
        }

        public void GetUp()
        {
            // Returns quietly while still moving, so callers must retry. Needs SetVehiclePhysics
            // first, since vehicle is read unchecked.
            if (vehicle.speed > 0.1f)
                return;
            IsFallOff = false;
            OnGetUp?.Invoke();
        }

        private void Lie()
        {
            if (!IsFallOff)
                return;
            // Key -1, zero throttle and full brake are rewritten every step, so driver input can't
            // restart or move the vehicle.
            vehicle.data.Set(Channel.Input, InputData.Key, -1);
            vehicle.data.Set(Channel.Input, InputData.Throttle, 0);
            vehicle.data.Set(Channel.Input, InputData.Brake, 10000);
        }

        private void OnDestroy()
        {
            if (vehicle != null)
                vehicle.onBeforeUpdateBlocks -= Lie;
        }
    }
}
