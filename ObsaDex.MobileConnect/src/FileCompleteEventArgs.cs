/*
 * Immutable event data giving the file path and transfer id of a transfer reported as complete,
 * both set only through the constructor.
 */
using System;

namespace ObsaDex.MobileConnect {
    public class FileCompleteEventArgs : EventArgs {
        private readonly string _filePath;
        private readonly string _transferId;

        public string FilePath {
            get { return _filePath; }
        }

        public string TransferId {
            get { return _transferId; }
        }
        
        public FileCompleteEventArgs(string filePath, string transferId) {
            _filePath = filePath;
            _transferId = transferId;
        }
    }
}
