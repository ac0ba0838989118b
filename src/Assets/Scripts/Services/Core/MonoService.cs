/*
 * MonoBehaviour counterpart of AbstractService, whose CheckInstance searches the scene instead of
 * a registry.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public abstract class MonoService : MonoBehaviour, IService
    {
        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;

        public virtual string ServiceName
        {
            get { return GetType().ToString(); }
        }

        public bool IsServiceReady { get; protected set; }

        protected bool CheckInstance()
        {
            // The true argument includes inactive objects. Any other object of this exact runtime
            // type counts, whether or not it is ready.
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
