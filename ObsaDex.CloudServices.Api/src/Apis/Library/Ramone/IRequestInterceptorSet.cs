using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    /// A type containing multiple implementations of IRequestInterceptor.
    /// </summary>
    public interface IRequestInterceptorSet : IEnumerable<KeyValuePair<string, IRequestInterceptor>>
    {
        /// <summary>
        /// Add an IRequestInterceptor implementation (specific type can only be added once)
        /// </summary>
        void Add(IRequestInterceptor interceptor);

        /// <summary>
        /// Add an IRequestInterceptor implementation
        /// </summary>
        void Add(string name, IRequestInterceptor interceptor);

        /// <summary>
        /// Returns the instance of a type that implements IRequestInterceptor by name
        /// </summary>
        /// <returns>null if there is no instance of that type</returns>
        IRequestInterceptor Find(string name);

        /// <summary>
        /// Remove an implementation of IRequestInterceptor
        /// </summary>
        void Remove(string name);

        /// <summary>
        /// Remove an implementation of IRequestInterceptor based on the type.
        /// </summary>
        void Remove(Type type);

        /// <summary>
        /// Create a clone RequestInterceptorSet
        /// </summary>
        IRequestInterceptorSet Clone();
    }
}
