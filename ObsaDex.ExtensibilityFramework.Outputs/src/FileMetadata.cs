/*
 * Holds the path, format, size and dimensions shared by the image, video and animated GIF
 * descriptions; the protected constructor means only subclasses create instances.
 */
using System;
using System.Windows;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public class FileMetadata
    {
        protected FileMetadata(string filePath, FileFormat format, long fileSize, Size dimensions)
        {
            FilePath = filePath;
            Format = format;
            FileSize = fileSize;
            Dimensions = dimensions;
        }

        public String FilePath { get; }

        public FileFormat Format { get; }

        public long FileSize { get; }

        public Size Dimensions { get; }        
    }    
}
