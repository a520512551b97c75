/*
 * Event data carrying the exception a connect server reported, exposed through a read-only
 * property.
 */
using System;

namespace ObsaDex.MobileConnect {
    public class ServerErrorEventArgs : EventArgs {
        private readonly Exception _exception;

        public Exception Exception {
            get { return _exception; }
        }

        public ServerErrorEventArgs(Exception exception) {
            _exception = exception;
        }
    }
}
