using System;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Reaches a service of an object.</summary>
    public static class ServiceProviderHelper
    {
        /// <summary>The object itself if it is a T, else the T it provides as a service provider, else null.</summary>
        public static T AccessService<T>(object serviceProvider) where T : class
        {
            T service = serviceProvider as T;
            if (service != null)
            {
                return service;
            }
            IServiceProvider provider = serviceProvider as IServiceProvider;
            return provider == null ? null : provider.GetService(typeof(T)) as T;
        }
    }
}
