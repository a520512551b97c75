namespace FileSystemUI.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>Strongly typed access to Resources.resx (checked in: the XAML pass does not see a generated one).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("FileSystemUI.Properties.Resources", typeof(Resources).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        public static string WINDOW_TITLE_IMPORT_DRIVE => ResourceManager.GetString("WINDOW_TITLE_IMPORT_DRIVE", Culture);
        public static string WINDOW_TITLE_EXPORT_DRIVE => ResourceManager.GetString("WINDOW_TITLE_EXPORT_DRIVE", Culture);
        public static string WINDOW_TITLE_IMPORT_DROPBOX => ResourceManager.GetString("WINDOW_TITLE_IMPORT_DROPBOX", Culture);
        public static string WINDOW_TITLE_EXPORT_DROPBOX => ResourceManager.GetString("WINDOW_TITLE_EXPORT_DROPBOX", Culture);
        public static string WINDOW_TITLE_IMPORT_ONEDRIVE => ResourceManager.GetString("WINDOW_TITLE_IMPORT_ONEDRIVE", Culture);
        public static string WINDOW_TITLE_EXPORT_ONEDRIVE => ResourceManager.GetString("WINDOW_TITLE_EXPORT_ONEDRIVE", Culture);
        public static string SELECT_BUTTON_IMPORT => ResourceManager.GetString("SELECT_BUTTON_IMPORT", Culture);
        public static string SELECT_BUTTON_EXPORT => ResourceManager.GetString("SELECT_BUTTON_EXPORT", Culture);
        public static string FETCHING_FOLDERS_TEMP_STRING => ResourceManager.GetString("FETCHING_FOLDERS_TEMP_STRING", Culture);
        public static string FOLDER_NAME_MYDRIVE => ResourceManager.GetString("FOLDER_NAME_MYDRIVE", Culture);
        public static string FOLDER_NAME_SHAREDWITHME => ResourceManager.GetString("FOLDER_NAME_SHAREDWITHME", Culture);
        public static string FOLDER_NAME_STARRED => ResourceManager.GetString("FOLDER_NAME_STARRED", Culture);
        public static string FOLDER_NAME_DROPBOX => ResourceManager.GetString("FOLDER_NAME_DROPBOX", Culture);
        public static string FOLDER_NAME_ONEDRIVE => ResourceManager.GetString("FOLDER_NAME_ONEDRIVE", Culture);
        public static string COLUMN_TITLE => ResourceManager.GetString("COLUMN_TITLE", Culture);
        public static string COLUMN_FILESIZE => ResourceManager.GetString("COLUMN_FILESIZE", Culture);
        public static string COLUMN_LASTMODIFIEDDATE => ResourceManager.GetString("COLUMN_LASTMODIFIEDDATE", Culture);
        public static string FILESIZE_KB_FORMAT => ResourceManager.GetString("FILESIZE_KB_FORMAT", Culture);
        public static string FILESIZE_MB_FORMAT => ResourceManager.GetString("FILESIZE_MB_FORMAT", Culture);
        public static string FILESIZE_GB_FORMAT => ResourceManager.GetString("FILESIZE_GB_FORMAT", Culture);
    }
}
