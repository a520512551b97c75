/*
 * Maps a file extension, with or without its leading dot and in any letter case, to the first
 * FileFormat that declares it; "png" becomes ".png" and gives PNG.
 */
using System;
using System.Linq;


namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public static class FileFormatUtils
    {
        public static FileFormat GetFileFormatFromExtension(string extension)
        {
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }

            var fileFormats = (FileFormat[])Enum.GetValues(typeof(FileFormat));

            // Casting to nullable makes FirstOrDefault return null when nothing matches, instead
            // of BMP, the enum's zero value.
            var fileFormat = fileFormats.Cast<FileFormat?>().FirstOrDefault(x =>
            {
                var fileFormatExtensions = x.Value.GetExtensions();
                return fileFormatExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
            });

            return fileFormat ?? throw new ArgumentException("No file format has the extension " + extension, nameof(extension));
        }
    }
}
