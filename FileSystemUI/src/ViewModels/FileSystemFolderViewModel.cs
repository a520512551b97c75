/*
 * Represents one file or folder node of a cloud drive: metadata as strings, derived display values
 * for size and date, and child nodes in an observable collection. Any change to the children
 * collection is re-raised as a PropertyChanged for Items, so bindings to Items update.
 * FolderSelected and FolderExpanded are raised on request (by the file dialog when a folder is
 * selected or expanded), so listeners can react, for example by loading children.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace FileSystemUI.ViewModels
{
    public class FileSystemFolderViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Fixed root folders whose display names come from localized resources through
        /// ConvertFolderNameIdToString.
        /// </summary>
        public enum FolderNameID
        {
            MYDRIVE,
            SHAREDWITHME,
            STARRED
        }

        public enum FileType
        {
            File,
            Folder,
            Normal
        }

        public event EventHandler FolderSelected;
        public event EventHandler FolderExpanded;

        private ObservableCollection<FileSystemFolderViewModel> _items;
        /// <summary>
        /// The setter detaches from the old collection before attaching to the new one, so only the
        /// current collection's changes are re-raised as PropertyChanged for Items.
        /// </summary>
        public ObservableCollection<FileSystemFolderViewModel> Items
        {
            get { return _items; }
            set
            {
                if (_items != null)
                {
                    _items.CollectionChanged -= OnItemsCollectionChanged;
                }

                UpdateProperty("Items", ref _items, value);

                if (_items != null)
                {
                    _items.CollectionChanged += OnItemsCollectionChanged;
                }
            }
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public FileType Type { get; set; }
        public string Extension { get; set; }
        public string DownloadUrl { get; set; }
        public FileSystemFolderViewModel Parent { get; set; }
        public bool IsLoadingPlaceholder { get; set; }
        public bool IsFolderType
        {
            get { return Type == FileType.Folder; }
        }

        public string FileSize { get; set; }
        /// <summary>
        /// Parses FileSize with the current culture; a null or unparseable size counts as 0.
        /// </summary>
        public double FileSizeAsDouble
        {
            get
            {
                double size;
                if (!double.TryParse(FileSize, out size))
                {
                    return 0;
                }
                return size;
            }
        }

        private bool _isShared;
        public bool IsShared
        {
            get { return _isShared; }
            set
            {
                UpdateProperty("IsShared", ref _isShared, value);
            }
        }

        /// <summary>
        /// Steps the size up by 1024 at a time and formats it in the first unit that stays below
        /// 1024. For example, 2,097,152 bytes gives 2048 KB, so it moves on to 2 MB. Sizes of 1024
        /// GB or more are still shown in GB. A zero or unparseable size shows as an empty string.
        /// </summary>
        public string FormattedFileSize
        {
            get
            {
                if (FileSizeAsDouble.Equals(0.0))
                    return string.Empty;

                double inKB = (FileSizeAsDouble) / 1024;
                if (inKB < 1024)
                    return string.Format(Properties.Resources.FILESIZE_KB_FORMAT, inKB);

                double inMB = (inKB) / 1024;
                if(inMB < 1024)
                    return string.Format(Properties.Resources.FILESIZE_MB_FORMAT, inMB, "MB");

                double inGB = (inMB) / 1024;
                if (inGB < 1024)
                    return string.Format(Properties.Resources.FILESIZE_GB_FORMAT, inGB, "GB");

                return string.Format(Properties.Resources.FILESIZE_GB_FORMAT, inGB, "GB");
            }
        }
        public string LastModifiedDate { get; set; }
        /// <summary>
        /// Parses the stored date string and re-renders it with the current culture's default
        /// format; a date that cannot be parsed shows as an empty string.
        /// </summary>
        public string FormattedLastModifiedDate
        {
            get
            {
                DateTime dateTimeValue;
                if (!DateTime.TryParse(LastModifiedDate, out dateTimeValue))
                {
                    return string.Empty;
                }
                return dateTimeValue.ToString();
            }
        }

        /// <summary>
        /// Creates a node for one of the fixed root folders, with its localized display name in
        /// place of a free-form name.
        /// </summary>
        public FileSystemFolderViewModel(FolderNameID nameid, string id, FileType type, string fileSize, string lastModifiedDate, string url = null, string extension = null, bool isShared = false) : this(ConvertFolderNameIdToString(nameid), id, type, fileSize, lastModifiedDate, url, extension, isShared)
        {
        }

        /// <summary>
        /// Shorthand for a folder with no size, date, link or extension.
        /// </summary>
        public FileSystemFolderViewModel(string name, string id) : this(name, id, FileType.Folder, null, null)
        {
        }

        public FileSystemFolderViewModel(string name, string id, FileType type, string fileSize, string lastModifiedDate, string url = null, string extension = null, bool isShared = false)
        {
            Name = name;
            Id = id;
            Type = type;
            FileSize = fileSize;
            LastModifiedDate = lastModifiedDate;
            DownloadUrl = url;
            Extension = extension;
            // Assigned through the property setter, so the new collection's change subscription is
            // attached from the start.
            Items = new ObservableCollection<FileSystemFolderViewModel>();
            IsShared = isShared;
        }

        public void OnFolderExpanded()
        {
            if (FolderExpanded != null)
            {
                FolderExpanded(this, new EventArgs());
            }
        }

        public void OnFolderSelected()
        {
            if (FolderSelected != null)
            {
                FolderSelected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Any value outside the three defined IDs gets a fixed English fallback name.
        /// </summary>
        private static string ConvertFolderNameIdToString(FolderNameID nameId)
        {
            switch (nameId)
            {
                case FolderNameID.MYDRIVE:
                    {
                        return Properties.Resources.FOLDER_NAME_MYDRIVE;
                    }
                case FolderNameID.SHAREDWITHME:
                    {
                        return Properties.Resources.FOLDER_NAME_SHAREDWITHME;
                    }
                case FolderNameID.STARRED:
                    {
                        return Properties.Resources.FOLDER_NAME_STARRED;
                    }
            }
            return "Unknown Folder ID";
        }

        private void OnItemsCollectionChanged(object sender, EventArgs args)
        {
            OnPropertyChanged("Items");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs by Object.Equals.
        /// Setting the same value again therefore raises no notification.
        /// </summary>
        private void UpdateProperty<T>(string name, ref T property, T value)
        {
            if (!Object.Equals(property, value))
            {
                property = value;
                OnPropertyChanged(name);
            }
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
