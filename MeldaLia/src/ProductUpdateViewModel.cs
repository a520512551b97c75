/*
 * Holds the update state of one product version, stores it as XML in a per-product file, and
 * starts an external updater client to check for or install updates. The public constructor sets
 * the product key, loads any stored values and starts a FileSystemWatcher on that file. When the
 * file is written, the watcher reloads the values and raises PropertyChanged for CurrentStatus.
 * SaveToSettingsFile turns the watcher off while it writes, so its own save does not cause a
 * reload. The parameterless constructor marks an instance as default-constructed, which stops the
 * name and version setters from reloading. ReadFromSettingsFile deserializes such a copy and then
 * moves its fields into the live instance.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Globalization;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel.Design;
using System.Security.Principal;
using System.Security.AccessControl;

namespace MeldaLia
{
	[Serializable]
	[XmlRoot(ElementName = "Product")]
	public class ProductUpdateViewModel : INotifyPropertyChanged, IDisposable
	{
		#region constructors & destructors
		/// <summary>
		/// Used for deserialized copies. _defaultConstruction is set first so that the ProductName
		/// and CurrentVersion assignments below, and any made later, only store the value and never
		/// log or read the file.
		/// </summary>
		internal ProductUpdateViewModel()
		{
            _defaultConstruction = true;

            ProductName = string.Empty;
            CurrentVersion = string.Empty;
            // Only the date part of NextRun survives a save and load, because NextRunString writes
            // just yyyy-MM-dd.
            NextRun = DateTime.Now + TimeSpan.FromDays(1);
			CurrentStatus = StatusValue.Idle;
			Message = string.Empty;
			RetryCount = 0;
            NextVersion = string.Empty;

            DownloadUrl = null;
            LocalFilePath = string.Empty;
            InfoUrl = null;

            FileHashCode = string.Empty;
		}

        /// <summary>
        /// _currentVersion must be set before ProductName. The ProductName setter rebuilds
        /// _productAndVersion from both fields and, with _defaultConstruction false here, loads the
        /// stored values if the product is configured. The watcher is started only after that load,
        /// from the key set here.
        /// </summary>
        public ProductUpdateViewModel(KeyValuePair<string, string> productAndVersion)
		{
            Logging.Info("ProductUpdateViewModel constructed");

            _productAndVersion = productAndVersion;
            _currentVersion = productAndVersion.Value;
            ProductName = productAndVersion.Key;

            StartFileSystemWatcher();
		}
		#endregion

        /// <summary>
        /// Serialized form of NextRun. A NextRun of 14:30 on some day is written as that date alone
        /// and read back as midnight of the same day. ParseExact throws FormatException for any
        /// other layout.
        /// </summary>
        [XmlElement("NextRun")]
        public string NextRunString { get { return NextRun.ToString("yyyy-MM-dd", CultureInfo.CreateSpecificCulture("en-US")); }
            set {NextRun = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.CreateSpecificCulture("en-US"));}
        }
		[XmlIgnore]
        public DateTime NextRun { get { return _nextRun; } set { _nextRun = value; } }

        [XmlAttribute("name")]
        public string ProductName
		{
			get { return _productName; }
			set
			{
                // Assigning the current value does nothing. A new value on a live instance
                // rebuilds the product key with the current version and reloads from the file,
                // which can overwrite fields changed in memory but not yet saved.
                if (value != _productName)
                {
                    _productName = value;
                    if (!_defaultConstruction)
                    {
                        Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductSettingViewModel: ProductName = {0}", _productName));
                        _productAndVersion = new KeyValuePair<string, string>(_productName, _currentVersion);
                        UpdateValuesFromTheSettingsFile();
                    }
                }
            }
		}

        [XmlAttribute("ver")]
        public string CurrentVersion
		{
			get { return _currentVersion; }
			set
			{
                // Mirrors the ProductName setter: an equal value returns at once, a
                // default-constructed instance only stores it, and otherwise the key is rebuilt
                // and the stored values are reloaded.
                if (value == _currentVersion)
				{
					return;
				}

				_currentVersion = value;
                if (_defaultConstruction)
                {
                    return; 
                }

                _productAndVersion = new KeyValuePair<string, string>(_productName, _currentVersion);
                UpdateValuesFromTheSettingsFile();
			}
		}

        public int RetryCount { get; set; }

        public StatusValue CurrentStatus { get; set; }

        public string Message { get; set; }

        public string NextVersion { get; set; }

        [XmlIgnore]
        public Uri DownloadUrl { get; set; }

        /// <summary>
        /// A null DownloadUrl is written as an empty element, and an empty or missing string reads
        /// back as null. Any other string must be an absolute URI, or new Uri throws
        /// UriFormatException during deserialization.
        /// </summary>
        [XmlElement(ElementName = "DownloadUrl")]
        public string DownloadLinkString
        {
            get { return DownloadUrl == null ? string.Empty : DownloadUrl.ToString(); }
            set
            {
                DownloadUrl = (string.IsNullOrEmpty(value)) ? null : new Uri(value);
            }
        }

        [XmlElement(ElementName = "LocalPath")]
        public string LocalFilePath { get; set; }

        [XmlElement(ElementName = "InfoUrl")]
        public string InfoLinkString
        {
            get { return InfoUrl == null ? string.Empty : InfoUrl.ToString(); }
            set
            {
                InfoUrl = (string.IsNullOrEmpty(value)) ? null : new Uri(value);
            }
        }
        [XmlIgnore]
        public Uri InfoUrl { get; set; }

        [XmlElement(ElementName = "HashCode")]
        public string FileHashCode { get; set; }

        #region public functions
        /// <summary>
        /// Because installProduct is false, this also resets the stored update fields to Idle and
        /// empty values and saves them before the client starts with the reseterrors prefix.
        /// </summary>
        public void ResetErrors(string productName, string productVersion)
	    {
            LaunchUpdaterClientExe(productName, productVersion, false, true);
	    }
        /// <summary>
        /// Returns true both when the client process is found running and when that check throws
        /// Win32Exception. Callers back off whenever the state cannot be determined, instead of
        /// starting a second client.
        /// </summary>
        private bool IsUpdaterServiceAlreadyRunning()
	    {
            bool bAlreadyRunning = false;
			try
			{
                if (ProcessHelpers.IsRunning(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"ObsaDex Shared\Updater\SOLVOFENUpdClt.exe")))
                {
                    Logging.Info(string.Format(CultureInfo.InvariantCulture, "LaunchUpdater: Skipping update check since one is already in process."));
                    bAlreadyRunning = true;
                }
			}
			catch(System.ComponentModel.Win32Exception ex)
			{
				Logging.Info(
                    string.Format(CultureInfo.InvariantCulture, "LaunchUpdater: checking to see if process {0} is running caused exception {1}.",
                    "SOLVOFENUpdClt.exe", ex));
                bAlreadyRunning = true;
			}
            return bAlreadyRunning;
	    }

        /// <summary>
        /// Both checks share RunCheckForUpdateCommand and differ only in the command word passed as
        /// the first argument.
        /// </summary>
        public bool IsSameMajorAvailable(string productName, string productVersion)
        {
            return RunCheckForUpdateCommand("checkforsamemajor", productName, productVersion);
        }

        public bool IsNewVersionAvailable(string productName, string productVersion)
        {
            return RunCheckForUpdateCommand("checkfornewversion", productName, productVersion);
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.AllFlags)]
        public void LaunchUpdater(string productName, string productVersion)
        {
            LaunchUpdater(productName, productVersion, false);
        }

        /// <summary>
        /// The installProduct flag decides whether the stored update state is cleared before launch
        /// and whether install is appended to the arguments.
        /// </summary>
        public void LaunchUpdater(string productName, string productVersion, bool installProduct)
        {
            LaunchUpdaterClientExe(productName, productVersion, installProduct, false);
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.AllFlags)]
        public void LaunchUpdaterClientExe(string productName, string productVersion, bool installProduct, bool bResetError)
		{
            if (IsUpdaterServiceAlreadyRunning())
            {
               return; 
            }

			using (Process p = new Process())
			{
				// Create a new ProcessStartInfo object.
				ProcessStartInfo pInfo = new ProcessStartInfo();

                // When not installing, the stored download details are cleared and saved before
                // the client starts, so the client and the watcher see an Idle record. The saved
                // file keeps the pending values only when installing.
                if (!installProduct)
                {
	                //Either left status alone or put it in "idle", I picked idle
	                CurrentStatus = StatusValue.Idle;

	                //Empty out remaining settings
	                FileHashCode = string.Empty;
	                LocalFilePath = string.Empty;
	                NextVersion = string.Empty;
	                DownloadUrl = null;
	                InfoUrl = null;

	                //Save changes to the settings file
	                SaveToSettingsFile();
				}

				pInfo.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"ObsaDex Shared\Updater\SOLVOFENUpdClt.exe");
				pInfo.CreateNoWindow = true;
				pInfo.UseShellExecute = false;

				pInfo.Arguments = QuoteArgument(productName) + " " + productVersion;
				if (installProduct)
				{
					pInfo.Arguments += " install";
				}

                if (bResetError)
                {
                    pInfo.Arguments = "reseterrors " + pInfo.Arguments;
                }

                Logging.Info(string.Format(CultureInfo.InvariantCulture, "LaunchUpdater: {0} {1}", pInfo.FileName, pInfo.Arguments));

				// Associate the ProcessStartInfo object with the Process object.
				p.StartInfo = pInfo;
				if (!p.Start())
				{
					Logging.Error(string.Format(CultureInfo.InvariantCulture, "Unable to start updater. Exit code={0}", p.ExitCode));
				}
			}
		}

        /// <summary>
        /// Deserializes the per-product file into a temporary instance and copies only the update
        /// fields, not name or version, into this one. If the file is missing and this instance has
        /// never saved, it returns quietly. After a save, a missing file reaches the
        /// FileNotFoundException branch and goes to the event log. XmlSerializer reports malformed
        /// XML as InvalidOperationException. Other exceptions propagate.
        /// </summary>
        public void ReadFromSettingsFile(KeyValuePair<string, string> productAndVersion)
        {
            Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductUpdateViewModel: ReadFromSettingsFile: {0}", productAndVersion));

            try
            {
                var settingFilePath = SettingFileHelper.GetSettingsFilePath(XmlType.ProductUpdate, productAndVersion);
                if(!File.Exists(settingFilePath) && !_settingsFileSaved)
                {
                    return;
                }

                XmlSerializer serializer = new XmlSerializer(typeof(ProductUpdateViewModel));
                using (new FileLocker(_timeToWaitForFile))
                {
                    using (FileStream stream = new FileStream(settingFilePath, FileMode.Open, FileAccess.Read))
                    {
                        var setting = (ProductUpdateViewModel)serializer.Deserialize(stream);
                        CurrentStatus = setting.CurrentStatus;
                        DownloadUrl = setting.DownloadUrl;
                        FileHashCode = setting.FileHashCode;
                        InfoUrl = setting.InfoUrl;
                        LocalFilePath = setting.LocalFilePath;
                        Message = setting.Message;
                        NextRun = setting.NextRun;
                        NextVersion = setting.NextVersion;
                        RetryCount = setting.RetryCount;
                    }
                }
            }
            catch (InvalidOperationException exception)
            {
                EventLogHelper.WriteTypeEntry(exception, EventLogEntryType.Error);
            }
            catch (FileNotFoundException exception)
            {
                // This branch is also reached when the file disappears between the File.Exists
                // check and the open. That is expected before any save, so it is only logged.
                if (_settingsFileSaved)
                {
                    EventLogHelper.WriteTypeEntry(exception, EventLogEntryType.Error);
                }
                else
                {
                    Logging.Exception(exception);
                }
            }
        }

	    #endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Only called from the watcher callback, so handlers run on the thread that raises
		/// FileSystemWatcher events, not necessarily a UI thread.
		/// </summary>
		private void NotifyPropertyChanged(String info)
		{
            Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductSettingViewModel: NotifyPropertyChanged: {0} {1}", info, PropertyChanged == null ? "(no handler)" : ""));

            if (PropertyChanged == null)
			{
				return;
			}

			PropertyChanged(this, new PropertyChangedEventArgs(info));
		}

		#endregion

        [SuppressMessage("Microsoft.Security", "CA2122:Do not indirectly expose methods with link demands")]
        public void SaveToSettingsFile()
        {
            Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductUpdateViewModel: SaveToSettingsFile: Product={0}", _productAndVersion));

            // Disabled before writing so that this save does not raise Changed and trigger a
            // reload of the values just written.
            _settingsFileWatcher.EnableRaisingEvents = false;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProductUpdateViewModel));
                using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
                {
                    serializer.Serialize(writer, this);
                    var document = new System.Xml.XmlDocument();
                    document.LoadXml(writer.ToString());
                    using (new FileLocker(_timeToWaitForFile))
                    {
                        var settingFilePath = SettingFileHelper.GetSettingsFilePath(XmlType.ProductUpdate, _productAndVersion);
                        document.Save(settingFilePath);

                        //Need to set the permissions so that TSCP and apps can read and write this file
                        FileSecurity fSecurity = File.GetAccessControl(settingFilePath);
                        SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                        fSecurity.AddAccessRule(new FileSystemAccessRule(sid, FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(settingFilePath, fSecurity);

                        _settingsFileSaved = true;
                    }
                }
            }
            catch (Exception exception)
            {
                EventLogHelper.WriteTypeEntry(exception, EventLogEntryType.Error);
                _settingsFileWatcher.EnableRaisingEvents = true;
                throw;
            }

            _settingsFileWatcher.EnableRaisingEvents = true;
        }
		#region private functions

	    /// <summary>
	    /// True when NextVersion matches, ignoring case, any ver attribute listed for this product
	    /// name in the shared settings. For example, NextVersion 2.1 matches an entry 2.1 but not
	    /// 2.1.0. An empty NextVersion never counts as installed.
	    /// </summary>
	    public bool NextVersionAlreadyInstalled()
	    {
		    if (string.IsNullOrEmpty(NextVersion))
			{
				return false;
			}

            var versions = SettingFileHelper.GetAllCurrentVersionsInstalledOfProduct(_productAndVersion.Key);

		    foreach (var version in versions)
		    {
				if (string.Compare(version, NextVersion, StringComparison.OrdinalIgnoreCase) == 0)
		        {
		            return true;
		        }
		    }

		    return false;
	    }

        private const int _timeToWaitForFile = 1000;
        public void ReadFromSettingsFile()
        {
            ReadFromSettingsFile(_productAndVersion);
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateValuesFromTheSettingsFile()
        {
            try
            {
                if (SettingFileHelper.IsProductConfigured(_productAndVersion))
                {
                    ReadFromSettingsFile(_productAndVersion);
                }
            }
            catch (Exception exception)
            {
                // Catch any unexpected exception
                EventLogHelper.WriteTypeEntry(exception, EventLogEntryType.Error);
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2122:Do not indirectly expose methods with link demands")]
        private void StartFileSystemWatcher()
        {
            var settingFilePath = SettingFileHelper.GetSettingsFilePath(XmlType.ProductUpdate, _productAndVersion);

            _settingsFileWatcher.Path = Path.GetDirectoryName(settingFilePath);
            _settingsFileWatcher.Filter = Path.GetFileName(settingFilePath);
            _settingsFileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            _settingsFileWatcher.Changed += SettingsFileWatcherChanged;
            _settingsFileWatcher.EnableRaisingEvents = true;

            Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductSettingViewModel: FileSystemWatcher: Path={0}, Filter={1}", _settingsFileWatcher.Path, _settingsFileWatcher.Filter));
        }

        /// <summary>
        /// Every Changed event triggers a full reload followed by a CurrentStatus notification,
        /// even when the status value did not change.
        /// </summary>
        private void SettingsFileWatcherChanged(object sender, FileSystemEventArgs e)
        {
            Logging.Info(string.Format(CultureInfo.InvariantCulture, "SettingsFileWatcherChanged: Path={0}, Type={1}", e.FullPath, e.ChangeType));

            UpdateValuesFromTheSettingsFile();

            NotifyPropertyChanged("CurrentStatus");
        }
	    

	    /// <summary>
	    /// Runs the client synchronously with the given command and waits up to 30 seconds. It
	    /// returns true only when the client exits within that time with a non-zero exit code. A
	    /// running client, a timeout or exit code 0 all give false. For example, checkfornewversion
	    /// "Foo" 2.1 exiting with 1 yields true.
	    /// </summary>
	    private bool RunCheckForUpdateCommand(string command, string productName, string productVersion)
	    {
            if (IsUpdaterServiceAlreadyRunning())
            {
                return false;
            }

            using (Process p = new Process())
			{
				// Create a new ProcessStartInfo object.
				ProcessStartInfo pInfo = new ProcessStartInfo(
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"ObsaDex Shared\Updater\SOLVOFENUpdClt.exe"));
				pInfo.CreateNoWindow = true;
				pInfo.UseShellExecute = false;

				pInfo.Arguments = string.Format("{0} {1} {2}", command, QuoteArgument(productName), productVersion);

                Logging.Info(string.Format(CultureInfo.InvariantCulture, "LaunchUpdater: Checking for new version"));

				// Associate the ProcessStartInfo object with the Process object.
				p.StartInfo = pInfo;
				if (!p.Start())
				{
					Logging.Error(string.Format(CultureInfo.InvariantCulture, "Unable to start updater. Exit code={0}", p.ExitCode));
				}

				if (p.WaitForExit(30000))
				{
                    return (p.ExitCode != 0);
				}
			}
            return false;
	    }

        /// <summary>
        /// Wraps the value in double quotes and escapes each embedded quote with a backslash. A
        /// null value becomes "". For example, My "Pro" App becomes "My \"Pro\" App".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\\\"") + "\"";
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The watcher is the only resource released. With disposing false nothing is touched,
        /// because the watcher may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _settingsFileWatcher.Dispose();
        }

        #endregion

        /// <summary>
        /// Every instance gets a watcher, including deserialized copies, but only
        /// StartFileSystemWatcher configures and enables one. XmlSerializer skips private fields,
        /// so the attribute affects only binary serialization.
        /// </summary>
        [NonSerialized]
        private readonly FileSystemWatcher _settingsFileWatcher = new FileSystemWatcher();

        /// <summary>
        /// Locates both the per-product file and the matching Product entry in the shared settings.
        /// It is rebuilt whenever a live instance's name or version changes.
        /// </summary>
        private KeyValuePair<string, string> _productAndVersion;
        private string _productName;
	    private string _currentVersion;

        private DateTime _nextRun = DateTime.Now;

        /// <summary>
        /// True only for instances made by the parameterless constructor. It keeps the name and
        /// version setters from logging and reloading.
        /// </summary>
        private bool _defaultConstruction;
        /// <summary>
        /// Set after the first successful save. From then on, a missing file in
        /// ReadFromSettingsFile is reported to the event log instead of being ignored.
        /// </summary>
        private bool _settingsFileSaved;

    }
}
