/*
 * Immutable event data giving the file path and transfer id of a transfer reported as canceled,
 * both set only through the constructor.
 */
using System;

namespace ObsaDex.MobileConnect {
    public class FileCanceledEventArgs : EventArgs {
        private readonly string _filePath;
        private readonly string _transferId;

        public string FilePath {
            get { return _filePath; }
        }

        public string TransferId {
            get { return _transferId; }
        }

        public FileCanceledEventArgs(string filePath, string transferId) {
            _filePath = filePath;
            _transferId = transferId;
        }
    }
}
