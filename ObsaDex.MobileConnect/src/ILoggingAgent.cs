/*
 * Declares a logging agent that is started, stopped and given text.
 */
namespace ObsaDex.MobileConnect {
    public interface ILoggingAgent {
        void Start();
        void Stop();
        void Log(string data);
    }
}
