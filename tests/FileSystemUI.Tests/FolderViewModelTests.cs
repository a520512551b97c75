/*
 * Checks the view models behind the file dialog's list and tree: size and date formatting, display
 * names for special folders, change notification for Items and IsShared, and the events for
 * selection and expansion. Only the view-model objects are built; no dialog window is created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using FileSystemUI.ViewModels;
using Xunit;
using FileType = FileSystemUI.ViewModels.FileSystemFolderViewModel.FileType;
using FolderNameID = FileSystemUI.ViewModels.FileSystemFolderViewModel.FolderNameID;

namespace FileSystemUI.Tests
{
    /// <summary>The dialog's list and tree show these view models (the dialog window itself is WPF and does not run under Mono).</summary>
    public class FolderViewModelTests
    {
        public FolderViewModelTests()
        {
            // Invariant culture fixes the decimal point in "1.5 KB" and the DateTime.ToString text
            // that expected values are compared against.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        private static FileSystemFolderViewModel File(string size, string date = null) =>
            new FileSystemFolderViewModel("a.mp4", "id", FileType.File, size, date);

        [Fact]
        public void FileListShowsSizeInKilobytesMegabytesOrGigabytes()
        {
            // 1536 / 1024 = 1.5, so the result is shown in KB with one decimal place.
            Assert.Equal("1.5 KB", File("1536").FormattedFileSize);
            Assert.Equal("5 MB", File((5 * 1024 * 1024).ToString()).FormattedFileSize);
            // 2.25 × 1024³ bytes is formatted in GB as 2.25.
            Assert.Equal("2.25 GB", File((2.25 * 1024 * 1024 * 1024).ToString(CultureInfo.InvariantCulture)).FormattedFileSize);
            // GB is the largest unit, so 2048 GB is not turned into TB.
            Assert.Equal("2048 GB", File((2048.0 * 1024 * 1024 * 1024).ToString(CultureInfo.InvariantCulture)).FormattedFileSize);
            // A zero or missing size shows nothing rather than "0 KB".
            Assert.Equal("", File("0").FormattedFileSize);
            Assert.Equal("", File(null).FormattedFileSize);
            // A size that cannot be parsed counts as 0.
            Assert.Equal(0, File("not a size").FileSizeAsDouble);
        }

        [Fact]
        public void FileListShowsParsedDateOrNothing()
        {
            // The expected text is built with the same culture the view model formats with, so
            // only the parsed value is being checked.
            Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 0).ToString(), File("1", "2024-03-05T14:07:00").FormattedLastModifiedDate);
            Assert.Equal("", File("1", "yesterday").FormattedLastModifiedDate);
            Assert.Equal("", File("1").FormattedLastModifiedDate);
        }

        [Fact]
        public void SpecialFoldersTakeTheirDisplayNames()
        {
            Assert.Equal("My Drive", new FileSystemFolderViewModel(FolderNameID.MYDRIVE, "root", FileType.Folder, null, null).Name);
            Assert.Equal("Shared with me", new FileSystemFolderViewModel(FolderNameID.SHAREDWITHME, "s", FileType.Folder, null, null).Name);
            Assert.Equal("Starred", new FileSystemFolderViewModel(FolderNameID.STARRED, "st", FileType.Folder, null, null).Name);
        }

        [Fact]
        public void ChildrenAndSharingChangesAreNotified()
        {
            var folder = new FileSystemFolderViewModel("Videos", "/videos");
            var changes = new List<string>();
            folder.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            var oldItems = folder.Items;

            folder.Items.Add(File("1"));
            folder.IsShared = true;
            folder.IsShared = true;
            folder.Items = new ObservableCollection<FileSystemFolderViewModel>();
            oldItems.Add(File("2"));
            folder.Items.Clear();

            // The four entries come from: the Add, the first IsShared set (the repeat raises
            // nothing), the Items replacement, and the Clear on the new collection. The Add to
            // oldItems raises nothing, because its notifications no longer reach the folder.
            Assert.Equal(new[] { "Items", "IsShared", "Items", "Items" }, changes);
        }

        [Fact]
        public void SelectingOrExpandingAFolderTellsItsManager()
        {
            var folder = new FileSystemFolderViewModel("Videos", "/videos");
            var events = new List<string>();
            folder.FolderSelected += (s, e) => events.Add("selected " + ((FileSystemFolderViewModel)s).Id);
            folder.FolderExpanded += (s, e) => events.Add("expanded " + ((FileSystemFolderViewModel)s).Id);

            folder.OnFolderSelected();
            folder.OnFolderExpanded();
            // Handlers were attached only to the first folder, so this other folder's selection
            // adds nothing.
            new FileSystemFolderViewModel("Other", "/other").OnFolderSelected();

            Assert.Equal(new[] { "selected /videos", "expanded /videos" }, events);
        }
    }
}
