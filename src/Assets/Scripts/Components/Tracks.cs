/*
 * Forwards left and right track inputs to a tracked-vehicle physics controller. Each input is
 * scaled by the product of all registered rate modifiers and zeroed while the engine is off or any
 * blocker is registered. SetVehicle must run first, as it creates the blocker list and rate
 * dictionary.
 */
using System;
using VehiclePhysics.Specialized;
using System.Collections.Generic;

namespace VehicleDynamics
{
    public class Tracks : IVehicleReliant, ITracks
    {
        private VPTrackedVehicleController trackVehicleController;

        private IEngine engine;

        /// <summary>
        /// The product of every value in rateModifiersDict, recomputed in SetSpeedRate. It is 1
        /// when none are registered.
        /// </summary>
        private float _speedRate = 1;

        public float LeftTrack { get; private set; }

        public float RightTrack { get; private set; }

        public bool IsBlocked { get; private set; }

        private List<object> blockersList;

        private Dictionary<object, float> rateModifiersDict;

        public void SetLeftTrackInput(float input)
        {
            input *= _speedRate;

            // Scaling happens before gating, so LeftTrack holds the scaled value actually sent.
            LeftTrack = IsOn() && IsBlocked == false ? input : 0;
            trackVehicleController.leftTrackInput = LeftTrack;
        }

        public void SetRightTrackInput(float input)
        {
            input *= _speedRate;

            RightTrack = IsOn() && IsBlocked == false ? input : 0;

            trackVehicleController.rightTrackInput = RightTrack;
        }

        public bool AreTracksMoving()
        {
            // The check uses the scaled values. For example, input 0.8 at rate 0.5 gives 0.4,
            // which does not count as moving.
            if (Math.Abs(LeftTrack) > 0.5f || Math.Abs(RightTrack) > 0.5f)
                return true;

            return false;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            // Fresh collections on each call discard any earlier blockers and rates.
            blockersList = new List<object>();
            rateModifiersDict = new Dictionary<object, float>();
            trackVehicleController = (VPTrackedVehicleController)vehicle.VehicleBase;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        private bool IsOn()
        {
            return engine.IsWorking();
        }

        /// <summary>
        /// Each blocker object is held at most once, so blocking twice and unblocking once clears
        /// it. A change takes effect only on the next SetLeftTrackInput or SetRightTrackInput.
        /// </summary>
        public void SetBlocked(object blocker, bool isBlocked )
        {
            if (isBlocked)
            {
                if (!blockersList.Contains(blocker))
                    blockersList.Add(blocker);
            }
            else
            {
                if (blockersList.Contains(blocker))
                    blockersList.Remove(blocker);
            }

            if (IsBlocked != blockersList.Count > 0)
                IsBlocked = blockersList.Count > 0;
        }

        /// <summary>
        /// Changes current speed multiplier rate
        /// </summary>
        public void SetSpeedRate(object identity, float rate)
        {
            // Entries are never removed, so setting a rate of 1 neutralizes one. For example,
            // rates 0.5 and 0.8 give 0.4.
            if (!rateModifiersDict.ContainsKey(identity))
                rateModifiersDict.Add(identity, rate);
            else
                rateModifiersDict[identity] = rate;

            _speedRate = 1;
            foreach(var value in rateModifiersDict.Values)
                _speedRate *= value;
        }
    }
}
