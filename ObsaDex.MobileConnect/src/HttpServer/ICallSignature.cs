/*
 * Declares a check of a request signature against its timestamp.
 */
namespace ObsaDex.MobileConnect.HttpServer {
    public interface ICallSignature {
        bool IsValid(string signature, string requestTimestamp);
    }
}
