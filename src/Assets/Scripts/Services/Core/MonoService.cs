using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The base of the services that are components of the scene: a subclass declares its events
    /// (<c>public override event ServiceReady OnServiceReady;</c>) and sets IsServiceReady when it is ready.
    /// </summary>
    public abstract class MonoService : MonoBehaviour, IService
    {
        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;

        public virtual string ServiceName
        {
            get { return GetType().ToString(); }
        }

        public bool IsServiceReady { get; protected set; }

        /// <summary>True when another component of this service's type lives already: the service is instanced twice.</summary>
        protected bool CheckInstance()
        {
            foreach (Object other in FindObjectsOfType(GetType(), true))
            {
                if (other != this)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
