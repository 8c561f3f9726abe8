// Stand-in for the POS core library: the registry of the program's services.
using System;
using System.Collections.Generic;

namespace SelneRia.POS.Core.Shared.Services
{
    public class ServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static ServiceProvider Instance { get; } = new ServiceProvider();

        public void RegisterService(Type serviceType, object service)
        {
            services[serviceType] = service;
        }

        public bool IsRegistered(Type serviceType)
        {
            return services.ContainsKey(serviceType);
        }

        public object GetService(Type serviceType)
        {
            object service;
            return services.TryGetValue(serviceType, out service) ? service : null;
        }
    }
}
