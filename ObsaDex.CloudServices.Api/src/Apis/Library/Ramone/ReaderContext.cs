/*
 * An empty class declared for a reader context; it has no members.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class ReaderContext
    {
    }
}
