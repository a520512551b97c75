/*
 * Declares a yes-or-no check on whether a file name is accepted.
 */
namespace ObsaDex.MobileConnect.HttpServer {
    public interface IFileWhitelist {
        bool IsValid(string fileName);
    }
}
