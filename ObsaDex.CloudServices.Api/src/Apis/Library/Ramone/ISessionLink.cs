namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    ///     An ILink or ISessionFormLink that adds the ability return an instance of an ISession for
    ///     navigating and submitting forms
    /// </summary>
    public interface ISessionLink : ILink, ISelectable
    {
        /// <summary>
        ///     Allows for link navigation
        /// </summary>
        ISession Session { get; }
    }
}
