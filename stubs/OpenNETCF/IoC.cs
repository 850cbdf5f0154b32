// Stand-in for OpenNETCF.IoC (OpenNETCF Inversion of Control framework for .NET CF): the root work item's service
// collection, one service instance per registered type.
using System;
using System.Collections.Generic;

namespace OpenNETCF.IoC
{
    public static class RootWorkItem
    {
        private static readonly ServiceCollection _services = new ServiceCollection();

        public static ServiceCollection Services { get { return _services; } }
    }

    public class ServiceCollection
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>Registers the instance as the service of type T, replacing an earlier one.</summary>
        public T Add<T>(T instance)
        {
            lock (_services) _services[typeof(T)] = instance;
            return instance;
        }

        /// <summary>The service registered as T, or default(T) when there is none.</summary>
        public T Get<T>()
        {
            object service;
            lock (_services) return _services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }
    }
}
