/*
 * Reports version 1 as both the current and the minimum version.
 */
namespace ObsaDex.MobileConnect.HttpServer {
    public class VersionProvider : IVersionProvider {
        public int GetCurrent() {
            return 1;
        }

        public int GetMinimum() {
            return 1;
        }
    }
}
