/*
 * Describes a video file by adding its duration to the shared metadata; the format defaults to MP4
 * when not given.
 */
using System;
using System.Windows;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public class VideoMetadata : FileMetadata
    {
        public VideoMetadata(string filePath, TimeSpan duration, long fileSize, Size dimensions, FileFormat format = FileFormat.MP4) 
            : base(filePath, format, fileSize, dimensions)
        {
            Duration = duration;
        }

        public TimeSpan Duration { get; }
    }
}
