/*
 * Declares a source of the server's application id string.
 */
namespace ObsaDex.MobileConnect.HttpServer {
    public interface IServerInfoProvider {
        string GetApplicationId();
    }
}
