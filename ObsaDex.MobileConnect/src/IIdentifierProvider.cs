/*
 * Declares a source of a single identifier string.
 */
namespace ObsaDex.MobileConnect {
    public interface IIdentifierProvider {
        string GetId();
    }
}
