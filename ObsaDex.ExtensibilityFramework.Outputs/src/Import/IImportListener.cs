/*
 * Receives the paths and names of imported files plus an overall success flag.
 */
using System.Collections.Generic;

namespace ObsaDex.ExtensibilityFramework.Outputs.Import
{
    public interface IImportListener
    {
        void ImportComplete(IEnumerable<string> filePaths, IEnumerable<string> fileName, bool successful);
    }
}
