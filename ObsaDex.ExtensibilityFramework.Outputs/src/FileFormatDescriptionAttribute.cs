/*
 * Attaches a category and zero or more extensions to a FileFormat member; the constructor copies
 * the extensions into a new list.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FileFormatDescriptionAttribute : Attribute
    {
        public FileFormatDescriptionAttribute(FileFormatType type, params string[] extensions)
        {
            Extensions = new List<string>(extensions);
            Type = type;
        }

        public IEnumerable<string> Extensions { get; }

        public FileFormatType Type { get; }
    }
}
