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

            var fileFormat = fileFormats.FirstOrDefault(x =>
            {
                var fileFormatExtensions = x.GetExtensions();
                return fileFormatExtensions.Contains(extension);
            });

            return fileFormat;
        }
    }
}
