/*
 * Declares one interface that has no members; it constrains nothing about its implementers.
 */
namespace SnagitCommonDotNet.Trackerbird
{
    public interface ITrackerbirdController
    {
    }
}
