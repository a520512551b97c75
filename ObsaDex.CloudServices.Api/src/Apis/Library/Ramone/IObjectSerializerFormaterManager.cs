/*
 * A registry of per-type formaters that turn objects into strings. A formater can be registered
 * against a Type object or a generic T. It can be given as an IObjectSerializerFormater or as a
 * Func<T, string> delegate, and GetFormater looks it up again by Type.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    using System;

    /// <summary>
    /// Interface to a manager of object converters (which convert a specific type
    /// instance into a string representation).
    /// </summary>
    public interface IObjectSerializerFormaterManager
    {
        /// <summary>
        /// Adds an object converter based on type
        /// </summary>
        /// <param name="t">The type to associate the converter with</param>
        /// <param name="converter">The object that performs the conversion</param>
        void AddFormater(Type t, IObjectSerializerFormater converter);

        /// <summary>
        /// Adds a strongly typed object converter
        /// </summary>
        /// <typeparam name="T">The type the converter supports.</typeparam>
        /// <param name="converter">The actual object converter</param>
        void AddFormater<T>(IObjectSerializerFormater converter);

        /// <summary>
        /// Adds a converter via a delegate
        /// </summary>
        /// <typeparam name="T">The type the converter supports</typeparam>
        /// <param name="formater">A delegate that implements the conversion logic.</param>
        void AddFormater<T>(Func<T, string> formater);

        /// <summary>
        /// Gets the registered converter for a type.
        /// </summary>
        /// <param name="t">The type to look up</param>
        /// <returns>The registered object converter otherwise null</returns>
        IObjectSerializerFormater GetFormater(Type t);

        /// <summary>
        /// Returns the interface type rather than a concrete class, matching the Clone members of
        /// IAuthorizationDispatcher and IRequestInterceptorSet.
        /// </summary>
        IObjectSerializerFormaterManager Clone();
    }
}
