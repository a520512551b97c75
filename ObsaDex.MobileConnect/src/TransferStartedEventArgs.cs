/*
 * Event data announcing a new transfer. The transfer id is read-only. The target directory, file
 * name and extension have public setters, so any code holding the object can change them after
 * construction.
 */
using System;

namespace ObsaDex.MobileConnect {
    public class TransferStartedEventArgs : EventArgs {
        private readonly string _transferId;

        public string TransferId {
            get { return _transferId; }
        }

        public string FileDirectoryPath { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }

        public TransferStartedEventArgs(string transferId, string fileDirectoryPath, string fileName, string fileExtension) {
            _transferId = transferId;
            FileDirectoryPath = fileDirectoryPath;
            FileName = fileName;
            FileExtension = fileExtension;
        }

        
    }
}
