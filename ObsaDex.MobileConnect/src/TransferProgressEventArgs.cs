/*
 * Immutable event data for one progress report of a transfer, holding the file path, the progress
 * value and the transfer id. Its constructor order is path, progress, id, whereas the cancel and
 * complete event types take the path and then the id.
 */
using System;

namespace ObsaDex.MobileConnect {
    public class TransferProgressEventArgs : EventArgs {
        private readonly string _filePath;
        private readonly string _transferId;
        private readonly float _progress;

        public string FilePath {
            get { return _filePath; }
        }

        public float Progress {
            get { return _progress; }
        }

        public string TransferId {
            get { return _transferId; }
        }
        
        public TransferProgressEventArgs(string filePath, float progress, string transferId) {
            _filePath = filePath;
            _progress = progress;
            _transferId = transferId;
        }
    }
}
