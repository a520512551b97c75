using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    ///     Base type for ILink, ISessionLink, and ISessionFormLink
    /// </summary>
    public interface ISelectable
    {
        /// <summary>
        ///     A collection of strings that specify what this link can be used to refer to.
        /// </summary>
        IEnumerable<string> RelationTypes { get; }

        /// <summary>
        ///     The IMediaType that is used when navigating to this link
        /// </summary>
        MediaType MediaType { get; }
    }
}
