/*
 * Holds one product's update settings and moves them to and from XML stored through
 * SettingFileHelper, keyed by a pair of product name and version. The public constructor and the
 * ProductName and CurrentVersion setters keep that pair in sync. Outside the parameterless
 * constructor, changing either value reloads stored settings, and a new product name first gets
 * default settings created. SaveToSettingsFile serializes the whole object and hands the XML to
 * SettingFileHelper; ReadFromSettingsFile deserializes into a temporary instance and copies its
 * settings across. The activation key appears in the XML only in its encrypted form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace MeldaLia
{
    [Serializable]
    [XmlRoot(ElementName = "Product")]
    public class ProductSettingViewModel : IDisposable
    {
        private string _productName;
        private string _currentVersion;
        /// <summary>
        /// The pair passed to SettingFileHelper as the settings key; it is rebuilt whenever the
        /// name or the version changes.
        /// </summary>
        private KeyValuePair<string, string> _productAndVersion;
        /// <summary>
        /// Set only by the parameterless constructor and never cleared in this class.
        /// </summary>
        private bool _defaultConstruction;

        internal ProductSettingViewModel()
        {
            // While this flag is set, the ProductName and CurrentVersion setters only store values
            // and rebuild the key pair; they log nothing and never touch the settings file.
            _defaultConstruction = true;
            ProgramExePaths = new List<string>();
            ProductName = string.Empty;
            CurrentVersion = string.Empty;
            Bitness = string.Empty;
            LanguageKey = string.Empty;
            KeyType = string.Empty;
            ActivationKey = string.Empty;
            KeyVersion = 0;
            ManualModeOnly = false;
            RestartProductAfterUpdate = string.Empty;
        }

        public ProductSettingViewModel(KeyValuePair<string, string> productAndVersion)
        {
            Logging.Info("ProductSettingViewModel constructed");
            ProgramExePaths = new List<string>();
            // The version is stored before ProductName is assigned, so the pair built in the
            // ProductName setter already carries it. That setter then creates or loads the
            // settings.
            _productAndVersion = productAndVersion;
            _currentVersion = productAndVersion.Value;
            ProductName = productAndVersion.Key;
        }
        
        [XmlAttribute("name")]
        public string ProductName
        {
            get { return _productName; }
            set 
            {
                if (value != _productName)
                {
                    _productName = value;
                    _productAndVersion = new KeyValuePair<string, string>(_productName, _currentVersion);
                    if (!_defaultConstruction)
                    {
                        Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductSettingViewModel: ProductName = {0}", _productName));
                        // A pair with no stored settings gets defaults created first, so the read
                        // that follows finds a configured product.
                        if (!SettingFileHelper.IsProductConfigured(_productAndVersion))
                        {
                            SettingFileHelper.CreateDefaultSettingsForProduct(_productAndVersion);
                        }
                        UpdateValuesFromTheSettingsFile();
                    }
                }
            }
        }
        /// <summary>
        /// Returns true as soon as any listed executable path has a running process; an empty list
        /// gives false.
        /// </summary>
        public bool IsProductRunning()
        {
            foreach (var exePath in ProgramExePaths)
            {
                if (ProcessHelpers.IsRunning(exePath))
                {
                    return true;
                }
            }
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1002: Change 'List<string>' in 'ProductSettingViewModel.ProgramExePaths' to use Collection<T>, ReadOnlyCollection<T> or KeyedCollection<K,V>")]
        [SuppressMessage("Microsoft.Usage", "CA2227: Microsoft.Usage : Change 'ProductSettingViewModel.ProgramExePaths' to be read-only by removing the property setter.")]
        public List<string> ProgramExePaths { get; set; }
        public string Bitness { get; set; }
        public int KeyVersion { get; set; }

        [XmlAttribute("ver")]
        public string CurrentVersion
        {
            get { return _currentVersion; }
            set
            {
                // Setting the same value again does nothing and skips the reload.
                if (value == _currentVersion)
                {
                    return;
                }
                _currentVersion = value;
                _productAndVersion = new KeyValuePair<string, string>(_productName, _currentVersion);
                if (_defaultConstruction)
                {
                    return;
                }
                // Unlike ProductName, a version change never creates defaults; it reads only if
                // the new pair is already configured.
                UpdateValuesFromTheSettingsFile();
            }
        }
        public string LanguageKey { get; set; }
        public string KeyType { get; set; }

        [XmlElement(ElementName = "ActivationKey2")]
        public string ActivationKeyString
        {
            get
            {
                // This property is serialized as the ActivationKey2 element. The getter encrypts
                // ActivationKey and the setter decrypts the stored text, both passing ProductName,
                // so ProductName must already be set when the setter runs. An empty key is written
                // as an empty string and read back as null.
                return !string.IsNullOrEmpty(this.ActivationKey) ? Encryption.EncryptStringAES(this.ActivationKey, ProductName) : string.Empty;
            }
            set
            {
                this.ActivationKey = string.IsNullOrEmpty(value) ? null : Encryption.DecryptStringAES(value, ProductName);
            }
        }

        /// <summary>
        /// The plain key is kept out of the XML; only the encrypted ActivationKeyString form is
        /// written.
        /// </summary>
        [XmlIgnore]
        public string ActivationKey { get; set; }

        public bool ManualModeOnly { get; set; }
        public string RestartProductAfterUpdate { get; set; }

        [SuppressMessage("Microsoft.Security", "CA2122:Do not indirectly expose methods with link demands")]
        public void SaveToSettingsFile()
        {
            Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductSettingViewModel: SaveToSettingsFile: Product={0}", _productName));
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProductSettingViewModel));
                using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
                {
                    // ProductName and CurrentVersion are written as attributes and the other
                    // public properties as elements.
                    serializer.Serialize(writer, this);
                    SettingFileHelper.SetProductValuesFromXml(_productAndVersion, writer.ToString());
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and then rethrown, so callers know the save did not happen.
                EventLogHelper.WriteTypeEntry(ex, EventLogEntryType.Error);
                throw;
            }
        }
        
        public void ReadFromSettingsFile()
        {
            ReadFromSettingsFile(_productAndVersion);
        }

        public void ReadFromSettingsFile(KeyValuePair<string, string> productAndVersion)
        {
            Logging.Info(string.Format(CultureInfo.InvariantCulture, "ProductSettingViewModel: ReadFromSettingsFile: {0}", productAndVersion));
            try
            {
                string xml = SettingFileHelper.GetProductViewModelXml(productAndVersion);
                XmlSerializer serializer = new XmlSerializer(typeof(ProductSettingViewModel));
                using (StringReader reader = new StringReader(xml))
                {
                    // Deserializing into a separate instance leaves this object's name, version
                    // and key pair unchanged; only the settings listed below are copied, with
                    // ProgramExePaths copied as a reference to the same list.
                    var tempViewModel = (ProductSettingViewModel)serializer.Deserialize(reader);
                    ActivationKey = tempViewModel.ActivationKey;
                    Bitness = tempViewModel.Bitness;
                    KeyType = tempViewModel.KeyType;
                    KeyVersion = tempViewModel.KeyVersion;
                    LanguageKey = tempViewModel.LanguageKey;
                    ManualModeOnly = tempViewModel.ManualModeOnly;
                    RestartProductAfterUpdate = tempViewModel.RestartProductAfterUpdate;
                    ProgramExePaths = tempViewModel.ProgramExePaths;
                }
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer reports malformed XML as InvalidOperationException; that is logged
                // and the current values are kept, while other exception types propagate to the
                // caller.
                EventLogHelper.WriteTypeEntry(ex, EventLogEntryType.Error);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateValuesFromTheSettingsFile()
        {
            try
            {
                // Every exception here is logged and swallowed, so the property setters can call
                // this without it throwing.
                if (SettingFileHelper.IsProductConfigured(_productAndVersion))
                {
                    ReadFromSettingsFile(_productAndVersion);
                }
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteTypeEntry(ex, EventLogEntryType.Error);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases nothing in this class; derived classes can override it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
