using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// Shared by the services that are not components (AbstractService): it keeps the instance of each service type that
    /// is initialized, so that a second instance of the same type is found out.
    /// </summary>
    public class ServiceHelper
    {
        private readonly Dictionary<Type, IService> instances = new Dictionary<Type, IService>();

        /// <summary>
        /// True when another instance of the service's type is registered and still ready; otherwise the service becomes
        /// the registered instance of its type.
        /// </summary>
        public bool CheckInstance(IService service)
        {
            Type type = service.GetType();
            if (instances.TryGetValue(type, out IService registered) && registered != service && registered.IsServiceReady)
            {
                return true;
            }

            instances[type] = service;
            return false;
        }
    }
}
