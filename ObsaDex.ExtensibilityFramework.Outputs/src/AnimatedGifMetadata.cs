/*
 * Describes an animated GIF file; the constructor always sets the format to AGIF.
 */
using System.Windows;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public class AnimatedGifMetadata : FileMetadata
    {
        public AnimatedGifMetadata(string filePath, long fileSize, Size dimensions)
            : base(filePath, FileFormat.AGIF, fileSize, dimensions)
        {
        }
    }

}
