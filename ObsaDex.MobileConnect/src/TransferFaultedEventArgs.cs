/*
 * Immutable event data for a transfer that failed, holding the exception, the transfer id and the
 * file path. Its constructor takes the exception first and the path last, an order that differs
 * from the other transfer event types.
 */
using System;

namespace ObsaDex.MobileConnect {
    public class TransferFaultedEventArgs : EventArgs {
        private readonly Exception _exception;
        private readonly string _transferId;
        private readonly string _filePath;
        
        public Exception Exception {
            get { return _exception; }
        }

        public string TransferId {
            get { return _transferId; }
        }

        public string FilePath {
            get { return _filePath; }
        }
        
        public TransferFaultedEventArgs(Exception exception, string transferId, string filePath) {
            _exception = exception;
            _transferId = transferId;
            _filePath = filePath;
        }
        
    }
}
