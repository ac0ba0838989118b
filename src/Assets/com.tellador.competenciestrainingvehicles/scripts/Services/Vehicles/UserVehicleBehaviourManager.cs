/*
 * Collects the IUserVehicleBehaviour components under its own object and passes each lifecycle
 * call to them in collection order. InitMyself rebuilds the list, so it must run first; before
 * that, the other calls act on an empty list. Dispose disposes every behaviour and then empties
 * the list, so later ticks do nothing until InitMyself runs again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Vehicles
{
    public class UserVehicleBehaviourManager : MonoBehaviour
    {
        private readonly List<IUserVehicleBehaviour> _behaviours = new List<IUserVehicleBehaviour>();

        public void InitMyself()
        {
            _behaviours.Clear();
            // Includes inactive children and components on this object itself.
            _behaviours.AddRange(GetComponentsInChildren<IUserVehicleBehaviour>(true));

            foreach (IUserVehicleBehaviour behaviour in _behaviours)
            {
                behaviour.InitMyself();
            }
        }

        public void InitWithDependencies()
        {
            foreach (IUserVehicleBehaviour behaviour in _behaviours)
            {
                behaviour.InitWithDependencies();
            }
        }

        public void OnUpdate()
        {
            foreach (IUserVehicleBehaviour behaviour in _behaviours)
            {
                behaviour.OnUpdate();
            }
        }

        public void OnFixedUpdate()
        {
            foreach (IUserVehicleBehaviour behaviour in _behaviours)
            {
                behaviour.OnFixedUpdate();
            }
        }

        public void Dispose()
        {
            foreach (IUserVehicleBehaviour behaviour in _behaviours)
            {
                behaviour.Dispose();
            }

            _behaviours.Clear();
        }
    }
}
