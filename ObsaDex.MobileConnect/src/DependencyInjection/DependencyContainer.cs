/*
 * Holds one shared instance per registered type in a process-wide concurrent map; Register
 * overwrites any earlier entry.
 */
using System;
using System.Collections.Concurrent;

namespace ObsaDex.DependencyInjection.Dependency {
    public static class DependencyContainer {
        private static readonly ConcurrentDictionary<Type, object> _instances = new ConcurrentDictionary<Type, object>();

        public static void Register<T>(T instance) {
            _instances[typeof(T)] = instance;
        }

        public static T Resolve<T>() {
            // Throws KeyNotFoundException when T was never registered, and the key is the exact T
            // given at registration.
            return (T)_instances[typeof(T)];
        }
    }
}
