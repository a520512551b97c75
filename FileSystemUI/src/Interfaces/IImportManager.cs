/*
 * Declares a source for the whole drive's folder tree as view models.
 */
using System.Collections.Generic;
using FileSystemUI.ViewModels;

namespace FileSystemUI.Interfaces
{
    public interface IImportManager
    {
        List<FileSystemFolderViewModel> GetFullDriveHierarchy();
    }
}
