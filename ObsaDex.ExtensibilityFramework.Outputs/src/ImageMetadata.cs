/*
 * Describes a still image file; unlike the animated GIF variant, the caller chooses the format.
 */
using System.Windows;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public class ImageMetadata : FileMetadata
    {
        public ImageMetadata(string filePath, long fileSize, Size dimensions, FileFormat format) 
            : base(filePath, format, fileSize, dimensions)
        {
        }
    }
}
