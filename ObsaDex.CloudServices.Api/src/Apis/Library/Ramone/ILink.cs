using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    ///     A simple link that contains the Uri to resource with some descriptive information
    /// </summary>
    public interface ILink : ISelectable
    {
        /// <summary>
        ///     The Uri to the resource
        /// </summary>
        Uri HRef { get; }

        /// <summary>
        ///     A title or description of the resource that the link points to
        /// </summary>
        string Title { get; }
    }
}
