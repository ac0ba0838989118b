/*
 * Holds a vehicle's breakdowns and drives them as a group. The container injects each one, Init
 * forwards each breakdown's break and repair callbacks as controller events, and SetUserVehicle
 * then sets each one up. Commands break, repair or toggle either all breakdowns or those matching
 * an Id, and every breakdown is disposed when the component is destroyed.
 */
using System;
using System.Collections.Generic;
using TellaDor.Vehicles;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.Breakdown
{
    public class BaseBreakdownController : MonoBehaviour, IBreakdownController, IUserVehicleReliant
    {
        public event Action<Breakdown> OnBrokendown;
        public event Action<Breakdown> OnRepaired;
        public event Action<Breakdown> OnToggled;
        public event Action OnRepairedAll;

        public List<Breakdown> breakdowns = new List<Breakdown>();

        private bool initialized;

        [Inject]
        private void Inject(DiContainer container)
        {
            // A breakdown whose injection fails is disabled and logged, and the rest are still
            // injected.
            foreach (var breakdown in breakdowns)
            {
                try
                {
                    container.Inject(breakdown);
                }
                catch (ZenjectException e)
                {
                    breakdown.enabled = false;
                    Debug.LogError(name + ": breakdown " + breakdown.Id + " disabled: " + e.Message, this);
                }
            }
        }

        public void Init()
        {
            // Guards against double subscription, since SetUserVehicle also calls Init.
            if (initialized)
                return;
            initialized = true;

            foreach (var breakdown in breakdowns)
            {
                // Each lambda captures its own loop breakdown, so the event reports which one
                // changed.
                breakdown.onBreakDown += () => OnBrokendown?.Invoke(breakdown);
                breakdown.onRepair += () => OnRepaired?.Invoke(breakdown);
            }
        }

        public void SetUserVehicle(IUserVehicle userVehicle)
        {
            Init();

            foreach (var breakdown in breakdowns)
            {
                try
                {
                    // An exception from setup disables only that breakdown and is logged, and the
                    // loop goes on.
                    breakdown.Setup(userVehicle);
                }
                catch (Exception e)
                {
                    breakdown.enabled = false;
                    Debug.LogError(name + ": breakdown " + breakdown.Id + " disabled: " + e.Message, this);
                }
            }
        }

        public void BreakAll()
        {
            foreach (var breakdown in breakdowns)
                breakdown.Break();
        }

        public void Break(Id id)
        {
            foreach (var breakdown in Find(id))
                breakdown.Break();
        }

        public void RepairAll()
        {
            foreach (var breakdown in breakdowns)
                breakdown.Repair();
            // Raised once, after Repair has been called on every breakdown.
            OnRepairedAll?.Invoke();
        }

        public void Repair(Id id)
        {
            foreach (var breakdown in Find(id))
                breakdown.Repair();
        }

        public void Toogle(Id id)
        {
            foreach (var breakdown in Find(id))
            {
                if (breakdown.isBrokenDown)
                    breakdown.Repair();
                else
                    breakdown.Break();
                // Raised for each matching breakdown after its state has been flipped.
                OnToggled?.Invoke(breakdown);
            }
        }

        public List<Breakdown> GetBrokendowns()
        {
            return breakdowns.FindAll(breakdown => breakdown.isBrokenDown);
        }

        public List<Breakdown> GetAllVehicleBreakdowns()
        {
            // Returns a copy, so changing it leaves the controller's list untouched.
            return new List<Breakdown>(breakdowns);
        }

        public List<Id> GetAllIdVehicleBreakdowns()
        {
            return breakdowns.ConvertAll(breakdown => breakdown.Id);
        }

        private List<Breakdown> Find(Id id)
        {
            // Several breakdowns may share an Id, and all of them are acted on; no match only logs
            // a warning, so the command does nothing.
            var found = breakdowns.FindAll(breakdown => breakdown.Id == id);
            if (found.Count == 0)
                Debug.LogWarning(name + " has no breakdown " + id, this);
            return found;
        }

        private void OnDestroy()
        {
            foreach (var breakdown in breakdowns)
                breakdown.Dispose();
        }
    }
}
