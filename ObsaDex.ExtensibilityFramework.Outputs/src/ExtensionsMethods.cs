/*
 * Reads the FileFormatDescriptionAttribute on a FileFormat member by reflection, so callers can
 * get that member's extensions and category as extension methods.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public static class ExtensionsMethods
    {
        /// <summary>
        /// Gives null for a value with no named field, such as a cast integer, or for a member
        /// without the attribute.
        /// </summary>
        private static FileFormatDescriptionAttribute GetDescriptionAttribute(FileFormat fileFormat)
        {
            var fi = typeof(FileFormat).GetField(fileFormat.ToString());
            if (fi != null)
            {
                return Attribute.GetCustomAttribute(fi, typeof(FileFormatDescriptionAttribute)) as FileFormatDescriptionAttribute;
            }
            return null;
        }

        public static IEnumerable<string> GetExtensions(this FileFormat fileFormat)
        {
            return GetDescriptionAttribute(fileFormat)?.Extensions;
        }

        public static bool IsOfType(this FileFormat fileFormat, FileFormatType formatType)
        {
            // When the attribute is missing, null is compared with formatType, which gives false.
            return GetDescriptionAttribute(fileFormat)?.Type == formatType;
        }
    }
}
