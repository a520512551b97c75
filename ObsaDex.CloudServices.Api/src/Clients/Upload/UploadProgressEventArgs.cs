/*
 * Carries one upload progress report: the file name, its total size, and the running count of
 * bytes counted as sent. Equality compares all three values, so two reports with equal fields are
 * equal.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    public class UploadProgressEventArgs : EventArgs, IEquatable<UploadProgressEventArgs>
    {
        public UploadProgressEventArgs(string fileName, long totalBytes, long bytesSent)
        {
            FileName = fileName;
            TotalBytes = totalBytes;
            BytesSent = bytesSent;
        }

        public string FileName { get; private set; }

        public long TotalBytes { get; private set; }

        public long BytesSent { get; private set; }

        public bool Equals(UploadProgressEventArgs other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (FileName == other.FileName) && (TotalBytes == other.TotalBytes) && (BytesSent == other.BytesSent);
        }

        /// <summary>
        /// Combines the three hash codes with the multiplier 397 inside unchecked, so overflow
        /// wraps instead of throwing; a null FileName contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (((FileName != null ? FileName.GetHashCode() : 0) * 397) ^ TotalBytes.GetHashCode()) * 397 ^ BytesSent.GetHashCode();
            }
        }
    }
}
