using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Runs the behaviours of a user vehicle, the IUserVehicleBehaviour components under it: the user vehicle starts them
    /// (InitMyself, then InitWithDependencies), calls them every frame and physics step, and disposes of them.
    /// </summary>
    public class UserVehicleBehaviourManager : MonoBehaviour
    {
        private readonly List<IUserVehicleBehaviour> _behaviours = new List<IUserVehicleBehaviour>();

        public void InitMyself()
        {
            _behaviours.Clear();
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
