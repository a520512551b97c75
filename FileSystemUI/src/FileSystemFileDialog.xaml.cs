/*
 * Shows a modal picker over a cloud drive's folder tree, for choosing files to import or a folder
 * to export to. The constructor shows a placeholder node, then loads the whole hierarchy from the
 * import manager on a background thread. InitializeTreeView moves back to the UI thread to fill
 * the tree and select a default folder. Tree selection fills the file list and tracks the chosen
 * folder's children. List selection, double-clicks and the buttons fill SelectedItems and Result,
 * which the caller reads after the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using FileSystemUI.Interfaces;
using FileSystemUI.ViewModels;

namespace FileSystemUI
{
    public partial class FileSystemFileDialog : Window
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;
        private const double MIN_COLUMN_WIDTH = 50.0;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        /// <summary>
        /// Reads the window's style bits and writes them back with both the maximize and minimize
        /// bits cleared. It needs a real window handle, so it is called from the Loaded handler
        /// rather than the constructor.
        /// </summary>
        private void HideMinimizeAndMaximizeButtons()
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            var value = GetWindowLong(hwnd, GWL_STYLE);
            SetWindowLong(hwnd, GWL_STYLE, value & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }

        public enum FileDialogResult
        {
            Select,
            Logout,
            Cancel
        }

        public enum DialogMode
        {
            Import,
            Export
        }

        public enum FileSystemApi
        {
            GoogleDrive,
            Dropbox,
            OneDrive
        }

        public FileDialogResult Result
        {
            get;
            private set;
        }

        public List<FileSystemFolderViewModel> SelectedItems
        {
            get;
            private set;
        }

        public string Username
        {
            get;
            private set;
        }

        public SelectionMode FileSelectionMode
        {
            get;
            set;
        }

        public DialogMode FileDialogMode
        {
            get;
            set;
        }

        public bool IsImportMode
        {
            get
            {
                return FileDialogMode == DialogMode.Import;
            }
        }

        /// <summary>
        /// Root folders of the drive, as returned by the import manager. It is assigned on the
        /// background loading thread and only read on the UI thread after that assignment.
        /// </summary>
        public List<FileSystemFolderViewModel> FileTree
        {
            get;
            private set;
        }

        /// <summary>
        /// Chooses a localized title from the provider and the mode. It falls back to an empty
        /// string only for a provider value outside the three cases.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                switch (_currentFileSystemApi)
                {
                    case FileSystemApi.GoogleDrive:
                    {
                        return IsImportMode ? Properties.Resources.WINDOW_TITLE_IMPORT_DRIVE : Properties.Resources.WINDOW_TITLE_EXPORT_DRIVE;
                    }
                    case FileSystemApi.Dropbox:
                    {
                        return IsImportMode ? Properties.Resources.WINDOW_TITLE_IMPORT_DROPBOX : Properties.Resources.WINDOW_TITLE_EXPORT_DROPBOX;
                    }
                    case FileSystemApi.OneDrive:
                    {
                        return IsImportMode ? Properties.Resources.WINDOW_TITLE_IMPORT_ONEDRIVE : Properties.Resources.WINDOW_TITLE_EXPORT_ONEDRIVE;
                    }
                }
                return "";
            }
        }
        public string SelectButtonText
        {
            get
            {
                return IsImportMode ? Properties.Resources.SELECT_BUTTON_IMPORT : Properties.Resources.SELECT_BUTTON_EXPORT;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance: each new dialog overwrites it, and
        /// WindowTitle and SelectFolderViewModel read it. It is set before InitializeComponent so
        /// that anything evaluated while the XAML loads sees the new provider.
        /// </summary>
        public static FileSystemApi _currentFileSystemApi;
        /// <summary>
        /// Remember the last sorted column and its direction, so a second click on the same header
        /// reverses the order.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        /// <summary>
        /// Result starts as Cancel, so closing the window any way other than the three buttons or a
        /// double-click reports Cancel.
        /// </summary>
        public FileSystemFileDialog(IImportManager manager, string username, string defaultFolderId = "", FileSystemApi fileSystemApi = FileSystemApi.GoogleDrive)
        {
            _currentFileSystemApi = fileSystemApi;
            this.InitializeComponent();

            //To remove the glow and make it look consistent with the Import options hosting UI window. This looks the same on Windows Native Apps.
            this.Background = System.Windows.SystemColors.ControlBrush;
            // The window is its own binding source, which lets the XAML bind to properties such as
            // WindowTitle, SelectButtonText and IsImportMode.
            this.DataContext = this;
            this.Username = username;
            FileSelectionMode = SelectionMode.Extended;
            FileDialogMode = DialogMode.Import;

            SelectedItems = new List<FileSystemFolderViewModel>();
            FileTree = new List<FileSystemFolderViewModel>();
            Result = FileDialogResult.Cancel;

            // A plain TreeViewItem, not a view model, so tree-selection logic that casts to the
            // view model ignores it. It stays at index 0 until InitializeTreeView clears the tree,
            // or the error handler rewrites its text.
            FileTreeView.Items.Add(new TreeViewItem
            {
                Header = Properties.Resources.FETCHING_FOLDERS_TEMP_STRING
            });

            // Registered with handledEventsToo set to true so the handler still runs after the
            // column header's thumb has marked the drag event handled.
            FileList.AddHandler(System.Windows.Controls.Primitives.Thumb.DragDeltaEvent, new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.ListViewColumnDragHandler), true);

            // The cultures are captured here because the delegate below runs on a thread-pool
            // thread. That thread would otherwise fetch and format with its own culture settings
            // instead of the UI thread's.
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            var currentUiCulture = Thread.CurrentThread.CurrentUICulture;
            var workAsync = new Action(() =>
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                Thread.CurrentThread.CurrentUICulture = currentUiCulture;
                try
                {
                    FileTree = manager.GetFullDriveHierarchy();
                }
                catch (Exception ex)
                {
                    // The fetching placeholder gives way to the reason the folders could not be fetched.
                    Dispatcher.BeginInvoke(new Action(() => ((TreeViewItem)FileTreeView.Items[0]).Header = ex.Message));
                    return;
                }
                InitializeTreeView(defaultFolderId);
            });
            // Asynchronous delegate invocation runs the fetch off the UI thread, so the window
            // stays responsive while the hierarchy loads. Nothing waits on the result; the
            // delegate itself hands off to InitializeTreeView.
            workAsync.BeginInvoke(null, null);
        }

        /// <summary>
        /// Clamps a column to at least MIN_COLUMN_WIDTH while the user drags its edge. For example,
        /// a column dragged down to 30 is reset to 50.
        /// </summary>
        private void ListViewColumnDragHandler(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var originalSource = e.OriginalSource as System.Windows.Controls.Primitives.Thumb;
            var columnHeader = originalSource?.TemplatedParent as GridViewColumnHeader;
            if (columnHeader != null && columnHeader.Column.ActualWidth < MIN_COLUMN_WIDTH)
            {
                columnHeader.Column.Width = MIN_COLUMN_WIDTH;
            }
        }

        private void FileDialogWindowLoaded(object sender, RoutedEventArgs e)
        {
            HideMinimizeAndMaximizeButtons();
        }

        /// <summary>
        /// Called from the background thread, it queues itself onto the dispatcher and returns. The
        /// work then runs only on the UI thread, which owns the tree view.
        /// </summary>
        private void InitializeTreeView(string defaultFolderId)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => InitializeTreeView(defaultFolderId)), null);
                return;
            }

            // Removes the fetching placeholder before the real roots are added.
            FileTreeView.Items.Clear();
            foreach (var folderVM in FileTree)
            {
                InitializeParents(folderVM);
                FileTreeView.Items.Add(folderVM);
                // The layout pass generates the item container for the root just added;
                // ContainerFromItem would not find it otherwise. Items.Count equals 1 only
                // straight after the first root is added, so only the first root ends up selected.
                FileTreeView.UpdateLayout();
                var container = FileTreeView.ItemContainerGenerator.ContainerFromItem(folderVM) as TreeViewItem;
                container.IsSelected = FileTreeView.Items.Count == 1;
            }

            // The second layout pass ensures every root container exists before SelectFolderWithId
            // expands the path down to the requested folder.
            if (!string.IsNullOrEmpty(defaultFolderId))
            {
                FileTreeView.UpdateLayout();
                SelectFolderWithId(FileTree, defaultFolderId);
            }
        }

        /// <summary>
        /// Sets each descendant's Parent recursively. SelectItemInTreeView and
        /// SelectFolderViewModel depend on these links to walk up to a root.
        /// </summary>
        private void InitializeParents(FileSystemFolderViewModel item)
        {
            foreach (FileSystemFolderViewModel folder in item.Items)
            {
                folder.Parent = item;
                InitializeParents(folder);
            }
        }

        /// <summary>
        /// Searches depth-first: first the given level, then each item's children in turn, with Any
        /// stopping at the first branch that finds a match. In Export mode a nested match selects
        /// its parent in the tree and highlights the folder itself in the list. In Import mode the
        /// match itself is selected. A root-level match in Export mode selects nothing but still
        /// returns true.
        /// </summary>
        private bool SelectFolderWithId(IList<FileSystemFolderViewModel> vmList, string folderIdToSelect)
        {
            var folderToSelect = vmList.FirstOrDefault(vm => vm.Id == folderIdToSelect);

            if (folderToSelect != null)
            {
                if (FileDialogMode == DialogMode.Export && folderToSelect.Parent != null)
                {
                    SelectItemInTreeView(folderToSelect.Parent);
                    FileList.SelectedItem = folderToSelect;
                }
                else if (FileDialogMode == DialogMode.Import)
                {
                    SelectItemInTreeView(folderToSelect);
                }
                return true;
            }

            return vmList.Any(vm => SelectFolderWithId(vm.Items, folderIdToSelect));
        }

        /// <summary>
        /// Makes the folder the sole export target and enables the select button, unless it is
        /// refused. A root is accepted only if its name matches the current provider's main root.
        /// Any nested folder is accepted. Placeholders are always refused. For example, a Google
        /// Drive root named FOLDER_NAME_SHAREDWITHME leaves the selection empty and the button
        /// disabled.
        /// </summary>
        private void SelectFolderViewModel(FileSystemFolderViewModel folderVM)
        {
            FileList.UnselectAll();
            SelectedItems.Clear();
            SelectButton.IsEnabled = false;

            if ((folderVM.Parent == null && ((_currentFileSystemApi == FileSystemApi.GoogleDrive && folderVM.Name != Properties.Resources.FOLDER_NAME_MYDRIVE)
                || (_currentFileSystemApi == FileSystemApi.Dropbox && folderVM.Name != Properties.Resources.FOLDER_NAME_DROPBOX)
                || (_currentFileSystemApi == FileSystemApi.OneDrive && folderVM.Name != Properties.Resources.FOLDER_NAME_ONEDRIVE))) || folderVM.IsLoadingPlaceholder)
            {
                return;
            }

            SelectedItems.Add(folderVM);
            SelectButton.IsEnabled = true;
        }

        /// <summary>
        /// FileList.Items is the list's collection view; clearing the sort descriptions first means
        /// the new column replaces the previous sort rather than adding to it.
        /// </summary>
        private void SortItemsList(string sortBy, ListSortDirection sortDirection)
        {
            ICollectionView collection = FileList.Items;
            collection.SortDescriptions.Clear();
            SortDescription sortDescription = new SortDescription(sortBy, sortDirection);
            collection.SortDescriptions.Add(sortDescription);
            collection.Refresh();
        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // The padding header fills the space after the last column and has no column to
                // sort by.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }

                    // Columns are identified by their localized header text. Size sorts by
                    // FileSizeAsDouble so that, for instance, 900 bytes comes before 1000 bytes,
                    // which a string sort would reverse.
                    var headerText = headerClicked.Column.Header as string;
                    string sortBy = string.Empty;
                    if (headerText == Properties.Resources.COLUMN_TITLE)
                        sortBy = "Name";
                    else if (headerText == Properties.Resources.COLUMN_FILESIZE)
                        sortBy = "FileSizeAsDouble";
                    else if (headerText == Properties.Resources.COLUMN_LASTMODIFIEDDATE)
                        sortBy = "LastModifiedDate";

                    SortItemsList(sortBy, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Only the active column keeps an arrow; the previously sorted column's
                    // template is reset.
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// In Export mode, a file-list selection replaces SelectedItems. When focus returns to the
        /// tree, the highlighted tree folder becomes the target again, unless it is already the
        /// selection.
        /// </summary>
        private void FolderTreeGotFocus(object sender, RoutedEventArgs e)
        {
            if (IsImportMode)
                return;

            var selectedFolder = FileTreeView.SelectedItem as FileSystemFolderViewModel;
            if (selectedFolder == null)
                return;

            if (!SelectedItems.Contains(selectedFolder))
            {
                SelectFolderViewModel(selectedFolder);
            }
        }

        /// <summary>
        /// Moves the CollectionChanged subscription from the old folder to the new one. Children
        /// loaded into the selected folder later then refresh the list, and the old folder stops
        /// doing so.
        /// </summary>
        private void FolderTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var folderVMOld = e.OldValue as FileSystemFolderViewModel;
            if (folderVMOld != null)
            {
                folderVMOld.Items.CollectionChanged -= FolderItemsCollectionChanged;
            }

            var folderVM = e.NewValue as FileSystemFolderViewModel;
            if (folderVM == null)
                return;

            folderVM.Items.CollectionChanged += FolderItemsCollectionChanged;
            // Raises the folder's FolderSelected event before the list is filled from its current
            // children.
            folderVM.OnFolderSelected();
            RefreshFileListItems();

            if (!IsImportMode)
            {
                SelectFolderViewModel(folderVM);
            }
        }

        private void FolderItemsCollectionChanged(object sender, EventArgs args)
        {
            RefreshFileListItems();
        }

        /// <summary>
        /// Rebuilds the list from the selected tree folder's children each time, rather than
        /// keeping it in sync item by item.
        /// </summary>
        private void RefreshFileListItems()
        {
            var selectedFolderVM = FileTreeView.SelectedItem as FileSystemFolderViewModel;
            FileList.Items.Clear();
            foreach (var childItem in selectedFolderVM.Items)
            {
                FileList.Items.Add(childItem);
            }
        }

        /// <summary>
        /// Import accepts only files and Export accepts only folders. The Normal type and loading
        /// placeholders are never valid.
        /// </summary>
        private bool IsValidSelection(FileSystemFolderViewModel itemVM)
        {
            return !itemVM.IsLoadingPlaceholder && (IsImportMode ?
                        itemVM.Type == FileSystemFolderViewModel.FileType.File :
                        itemVM.Type == FileSystemFolderViewModel.FileType.Folder);
        }

        /// <summary>
        /// Rebuilds SelectedItems from the list's current selection. The select button ends up
        /// enabled only if at least one valid item is selected.
        /// </summary>
        private void FileListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            SelectButton.IsEnabled = false;
            SelectedItems.Clear();

            foreach (var selectedItem in FileList.SelectedItems)
            {
                var selectedItemVM = selectedItem as FileSystemFolderViewModel;
                if (selectedItemVM == null || !IsValidSelection(selectedItemVM))
                    continue;

                SelectedItems.Add(selectedItemVM);
                SelectButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Double-clicking a folder navigates into it in the tree. In Import mode, double-clicking
        /// a file picks just that file and closes the dialog with Select. In Export mode, a file
        /// double-click does nothing.
        /// </summary>
        private void ListViewItemMouseDoubleClick(object sender, MouseButtonEventArgs args)
        {
            var lbItem = sender as ListViewItem;
            if (lbItem == null)
                return;

            var itemVM = lbItem.Content as FileSystemFolderViewModel;
            if (itemVM == null || itemVM.IsLoadingPlaceholder)
                return;

            if (itemVM.Type == FileSystemFolderViewModel.FileType.Folder)
            {
                SelectItemInTreeView(itemVM);
            }
            else if (IsImportMode)
            {
                SelectedItems.Clear();
                SelectedItems.Add(itemVM);
                Result = FileDialogResult.Select;
                Close();
            }
        }

        /// <summary>
        /// Walks up the Parent links and pushes each folder onto a stack, so popping yields the
        /// path from root to target. For example, with root A, child B and grandchild C: A's
        /// container is found among the tree's roots and expanded, then B's inside A and expanded,
        /// then C's inside B, which gets selected.
        /// </summary>
        private void SelectItemInTreeView(FileSystemFolderViewModel folder)
        {
            if (folder == null)
                return;

            var stackOfFoldersToReachTop = new Stack<FileSystemFolderViewModel>();
            var itemVM = folder;
            while (itemVM != null)
            {
                stackOfFoldersToReachTop.Push(itemVM);
                itemVM = itemVM.Parent;
            }
                
            var tviContainer = FileTreeView.ItemContainerGenerator.ContainerFromItem(stackOfFoldersToReachTop.Pop()) as TreeViewItem;
            while (tviContainer != null && stackOfFoldersToReachTop.Count > 0)
            {
                if (!tviContainer.IsExpanded)
                {
                    tviContainer.IsExpanded = true;
                    // Expanding alone does not create the child containers; the layout pass
                    // generates them so the next ContainerFromItem can find the child.
                    tviContainer.UpdateLayout();
                }

                tviContainer = tviContainer.ItemContainerGenerator.ContainerFromItem(stackOfFoldersToReachTop.Pop()) as TreeViewItem;
            }

            // A missing container anywhere on the path (for example, a folder not in the tree)
            // stops the walk and leaves the selection unchanged.
            if (tviContainer == null)
                return;

            tviContainer.IsSelected = true;
        }

        private void LogOutButtonClick(object sender, EventArgs e)
        {
            Result = FileDialogResult.Logout;
            Close();
        }

        /// <summary>
        /// The caller is expected to read Result and SelectedItems once the window has closed.
        /// </summary>
        private void SelectButtonClick(object sender, EventArgs e)
        {
            Result = FileDialogResult.Select;
            Close();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Result = FileDialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Expanded bubbles up from nested items, so OriginalSource is the item actually expanded.
        /// Its Header holds the view model because the view models are added to the tree directly.
        /// </summary>
        private void FileTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = (e.OriginalSource as TreeViewItem)?.Header as FileSystemFolderViewModel;
            if (item != null)
            {
                item.OnFolderExpanded();
            }
        }
    }
}
