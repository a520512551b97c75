/*
 * Name and value pair contract that the client-group and client-id hints implement.
 */
namespace ObsaDex.CloudServices.Sdk.Common
{
    public interface IMultiplexingHint
    {
        string GetName();
        string GetValue();
    }
}
