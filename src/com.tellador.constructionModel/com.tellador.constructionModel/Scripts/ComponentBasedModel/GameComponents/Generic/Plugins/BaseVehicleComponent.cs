using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// Base of the machine components that sit on the machine's GameObject tree. The Vehicle above them calls their
    /// hooks (see IVehicleComponent); as a container a component offers itself.
    /// </summary>
    public class BaseVehicleComponent : MonoBehaviour, IVehicleComponent, IContainer
    {
        public virtual void Init() { }

        public virtual void Shutdown() { }

        public virtual void InjectDependencies(IContainer container) { }

        public virtual void InitWithDependencies() { }

        public virtual void OnUpdate() { }

        public virtual void OnFixedUpdate() { }

        public virtual void OnStartSpawn() { }

        public virtual void OnFinishSpawn() { }

        public virtual T GetVehicleComponent<T>() where T : class
        {
            return (this as T);
        }

        public virtual T[] GetVehicleComponents<T>() where T : class
        {
            if (this is T)
                return (new T[] { this as T });
            return (new T[0]);
        }
    }
}
