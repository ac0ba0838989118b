/*
 * Registry that keeps one service instance for each runtime type.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    public class ServiceHelper
    {
        private readonly Dictionary<Type, IService> instances = new Dictionary<Type, IService>();

        public bool CheckInstance(IService service)
        {
            Type type = service.GetType();
            // Only a different object that is already ready counts as a duplicate. Otherwise the
            // newcomer replaces the entry, even over an earlier instance that is not yet ready.
            if (instances.TryGetValue(type, out IService registered) && registered != service && registered.IsServiceReady)
            {
                return true;
            }

            instances[type] = service;
            return false;
        }
    }
}
