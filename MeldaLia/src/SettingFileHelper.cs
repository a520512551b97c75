/*
 * Manages the shared Settings.xml in the common application data folder, where each configured
 * product is a Product element keyed by name and ver attributes. It also builds the paths of the
 * per-product update files kept beside it. Most public methods reload the whole document through
 * GetSettingsFileDocument, find a Product node with an XPath built from ToXPathLiteral, and edit
 * or read it. Changes are written back whole through SaveSettingsFileDocument.
 * GetSettingsFileDocument creates the file with an empty Settings root when it is missing or
 * empty. Nothing is cached between calls, so each call reads the file as it is at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;

namespace MeldaLia
{
	public static class SettingFileHelper
	{
        private const int _timeToWaitForFile = 1000;
        private const string _internalUpdaterName = "ObsaDex Updater";

        /// <summary>
        /// Returns one name and version entry per Product element, in document order. A node with
        /// no attributes leaves its slot as a default entry. If there are no products, or none
        /// matches the internal updater name ignoring case, the updater's own entry is written
        /// first and the list is rebuilt by calling this method again.
        /// </summary>
        public static DictionaryEntry[] GetListOfProductsToCheck()
        {
            using (new FileLocker(_timeToWaitForFile))
            {
                var updaterIsListed = false;
                var settingsFileDocument = GetSettingsFileDocument();
                var nodeList = settingsFileDocument.GetElementsByTagName("Product");
                var listOfProducts = new DictionaryEntry[nodeList.Count];

                for (var i = 0; i < nodeList.Count; i++)
                {
                    var attributes = nodeList[i].Attributes;
                    if (attributes == null)
                    {
                        continue;
                    }

                    var productName = attributes["name"].Value;
                    var productVersion = attributes["ver"].Value;
                    listOfProducts[i] = new DictionaryEntry(productName, productVersion);

                    if (string.Compare(productName, _internalUpdaterName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        updaterIsListed = true; 
                    }
                }

                if (nodeList.Count == 0 || !updaterIsListed)
                {
                    CreateInitialSettingsForUpdater();
                    return GetListOfProductsToCheck();
                }

                return listOfProducts;
            }
        }

        /// <summary>
        /// Adds an entry for the updater itself through ProductSettingViewModel. Its version comes
        /// from the executing assembly, it has fixed bitness, language and key type, and a fixed
        /// key string encrypted with the updater name.
        /// </summary>
        public static void CreateInitialSettingsForUpdater()
        {
            using (var productsSettings = new ProductSettingViewModel())
            {
                productsSettings.ProductName = _internalUpdaterName;
                productsSettings.CurrentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                productsSettings.Bitness = "32";
                productsSettings.LanguageKey = "ENU";
                productsSettings.KeyType = "Single User";

                productsSettings.ActivationKey = Encryption.EncryptStringAES("XXXX-XXXXX-XXXX", _internalUpdaterName);
                productsSettings.SaveToSettingsFile();
            }
        }

        /// <summary>
        /// Creates a minimal entry with only name, version and bitness set. Every other field keeps
        /// the value that ProductSettingViewModel starts with.
        /// </summary>
        public static void CreateDefaultSettingsForProduct(KeyValuePair<string, string> productKey)
        {
            Logging.Info("CreateDefaultSettingsForProduct");

            using (var productsSettings = new ProductSettingViewModel())
            {
                productsSettings.ProductName = productKey.Key;
                productsSettings.CurrentVersion = productKey.Value;
                productsSettings.Bitness = "32";

                productsSettings.SaveToSettingsFile();
            }
        }

        /// <summary>
        /// Removes the matching Product element, saves Settings.xml and deletes that product's
        /// update file. Then, if no Product elements remain in the in-memory document, it deletes
        /// Settings.xml itself and the Installers folder with everything in it. The count check
        /// runs even when no node matched, so calling this on an empty document also removes those
        /// files.
        /// </summary>
        public static void RemoveSettingsForProduct(KeyValuePair<string, string> productKey)
        {
            using (new FileLocker(_timeToWaitForFile))
            {
                var doc = GetSettingsFileDocument();
                var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}][@ver={1}]", ToXPathLiteral(productKey.Key), ToXPathLiteral(productKey.Value));

                var node = doc.SelectSingleNode(xPath);

                if (node != null && node.Attributes != null)
                {
                    var nodeParent = node.ParentNode;
                    if (nodeParent != null)
                    {
                        nodeParent.RemoveChild(node);
                        SaveSettingsFileDocument(doc);
                        RemoveSettingsFileDocument(XmlType.ProductUpdate, productKey);
                    }
                }

                xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product");
                var productNodes = doc.SelectNodes(xPath);

                if (productNodes != null && productNodes.Count == 0)
                {
                    // For ProductSetting the key does not affect the path, so this deletes the
                    // shared Settings.xml.
                    RemoveSettingsFileDocument(XmlType.ProductSetting, productKey); //remove the setting file whenever number of product node is 0
                    var installersPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\ObsaDex\\Updater\\Installers";
                    if (Directory.Exists(installersPath))
                    {
                        Directory.Delete(installersPath, true); //delete install folder of updater when number of product nodes are zero.
                    }
                }
            }
        }

        /// <summary>
        /// Both attributes must match exactly as strings, so a version stored as 2.1 is not found
        /// when asked for 2.1.0.
        /// </summary>
        public static bool IsProductConfigured(KeyValuePair<string, string> productKey)
        {
            var doc = GetSettingsFileDocument();
            var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}][@ver={1}]", ToXPathLiteral(productKey.Key), ToXPathLiteral(productKey.Value));

            var node = doc.SelectSingleNode(xPath);

            return (node != null);
        }

	    /// <summary>
	    /// Returns the whole matching Product element, attributes included, or an empty string when
	    /// none matches.
	    /// </summary>
	    public static string GetProductViewModelXml(KeyValuePair<string, string> productKey)
	    {
            var doc = GetSettingsFileDocument();
            var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}][@ver={1}]", ToXPathLiteral(productKey.Key), ToXPathLiteral(productKey.Value));
            var node = doc.SelectSingleNode(xPath);

            var xml = node == null ? string.Empty : node.OuterXml;

            Logging.Info(string.Format(CultureInfo.InvariantCulture, "GetProductViewModelXml: {0}", xml));

            return xml;
	    }

	    /// <summary>
	    /// Expects XML whose root is Product and copies only its children. If an entry matches name
	    /// and ver, the children replace its content. Otherwise a new Product element is appended
	    /// at the end of the root, with attributes taken from productKey, not from the XML. A null
	    /// string does nothing. Another root element changes nothing, but the document is still
	    /// saved. Malformed XML throws XmlException from Load.
	    /// </summary>
	    public static void SetProductValuesFromXml(KeyValuePair<string, string> productKey, string xml)
	    {
	        if (xml == null)
	        {
	            return;
	        }

	        Logging.Info(string.Format(CultureInfo.InvariantCulture, "SetProductValuesFromXml: {0}", xml.Replace("\r\n", "")));
            var document = GetSettingsFileDocument();
            var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}][@ver={1}]", ToXPathLiteral(productKey.Key), ToXPathLiteral(productKey.Value));
            var node = document.SelectSingleNode(xPath);

            var valuesDocument = new XmlDocument();
            using (var reader = new StringReader(xml))
	        {
	            valuesDocument.Load(reader);
	            xPath = string.Format(CultureInfo.InvariantCulture, "Product");
	            var valuesNode = valuesDocument.SelectSingleNode(xPath);
	            if (valuesNode != null)
	            {
                    if (node != null)
	                {
	                    node.InnerXml = valuesNode.InnerXml;
	                }
	                else
	                {
	                    var element = document.CreateElement("Product");

                        var nameAttribute = document.CreateAttribute("name");
	                    nameAttribute.Value = productKey.Key;

                        var versionAttribute = document.CreateAttribute("ver");
	                    versionAttribute.Value = productKey.Value;

	                    element.Attributes.Append(nameAttribute);
	                    element.Attributes.Append(versionAttribute);
	                    element.InnerXml = valuesNode.InnerXml;

                        var documentElement = document.DocumentElement;
	                    if (documentElement != null)
	                    {
	                        documentElement.InsertAfter(element, documentElement.LastChild);
	                    }
	                }
	            }
	        }

            SaveSettingsFileDocument(document);
        }

        /// <summary>
        /// elementName is inserted into the XPath unchanged, so it must be a valid path step such
        /// as a child element name. A missing product or element yields an empty string.
        /// </summary>
        public static string GetProductsElementValue(KeyValuePair<string, string> productKey, string elementName)
        {
            var result = string.Empty;
            var doc = GetSettingsFileDocument();
            var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}][@ver={1}]/{2}", ToXPathLiteral(productKey.Key), ToXPathLiteral(productKey.Value), elementName);

            var node = doc.SelectSingleNode(xPath);

            if (node != null)
            {
                result = node.InnerText;
            }

            return result;

        }

        /// <summary>
        /// Only replaces the text of an element that already exists and never creates one. The
        /// document is saved either way.
        /// </summary>
        public static void SetProductsElementValue(KeyValuePair<string, string> productKey, string elementName, string value)
        {
            var doc = GetSettingsFileDocument();
            var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}][@ver={1}]/{2}", ToXPathLiteral(productKey.Key), ToXPathLiteral(productKey.Value), elementName);

            var node = doc.SelectSingleNode(xPath);

            if (node != null)
            {
                node.InnerText = value;
            }

            SaveSettingsFileDocument(doc);
        }
        
        /// <summary>
        /// Changes only the ver attribute in Settings.xml. The per-product update file is named
        /// from name and version, so it is not renamed here.
        /// </summary>
        public static void SetProductsCurrentVersion(KeyValuePair<string, string> product, string currentVersion)
        {
            var doc = GetSettingsFileDocument();
            var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}][@ver={1}]", ToXPathLiteral(product.Key), ToXPathLiteral(product.Value));
            var node = doc.SelectSingleNode(xPath);
            if (node != null && node.Attributes != null)
            {
                node.Attributes["ver"].Value = currentVersion;
            }

            SaveSettingsFileDocument(doc);
        }

	    /// <summary>
	    /// Collects the ver attribute of every Product with this name, in document order.
	    /// Duplicates are kept, and an unknown name gives an empty list.
	    /// </summary>
	    public static IEnumerable<string> GetAllCurrentVersionsInstalledOfProduct(string product)
	    {
	        var versions = new List<string>();
            var doc = GetSettingsFileDocument();
            var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[@name={0}]", ToXPathLiteral(product));
            var nodes = doc.SelectNodes(xPath);

	        if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    var nodeAttributes = node.Attributes;

                    if (nodeAttributes != null)
                    {
                        versions.Add(nodeAttributes.GetNamedItem("ver").Value);
                    }
                }
            }

	        return versions;
	    }

        /// <summary>
        /// Product[*] matches only Product elements with at least one child element, so an entry
        /// that has attributes and no content is not counted.
        /// </summary>
        public static int NumberOfConfiguredProducts
        {
            get
            {
                var doc = GetSettingsFileDocument();
                var xPath = string.Format(CultureInfo.InvariantCulture, "Settings/Product[*]");
                var nodes = doc.SelectNodes(xPath);

                if (nodes == null)
                {
                    return 0;
                }

                return nodes.Count;
            }
        }
        #region private functions

        /// <summary>
        /// XPath 1.0 has no escape for quotes, so this picks single quotes when the value has none,
        /// and double quotes when it has single but no double quotes. Otherwise it builds concat()
        /// from single-quoted pieces with each ' as a double-quoted piece. For example, It's "x"
        /// becomes concat('It',"'",'s "x"').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }

            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }

            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }

            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Loads Settings.xml under the lock. If the file is missing, or is zero bytes so that Load
        /// throws XmlException, it saves a new document with an XML declaration and an empty
        /// Settings root, grants Users Modify rights, and returns that document. A non-empty file
        /// that fails to parse rethrows.
        /// </summary>
        private static XmlDocument GetSettingsFileDocument()
        {
            var xmlDocument = new XmlDocument();
            var settingFilePath = GetSettingsFilePath(XmlType.ProductSetting, new KeyValuePair<string, string>());

            try
            {
                if (File.Exists(settingFilePath))
                {
                    using (new FileLocker(_timeToWaitForFile))
                    {
                        xmlDocument.Load(settingFilePath);
                    }

                    return xmlDocument;
                }
            }
            catch (System.Xml.XmlException ex)
            {
                // File is empty so we'll create it
                if (new FileInfo(settingFilePath).Length != 0)
                {
                    throw;
                }
            }

            var xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0","utf-8",null);
            var root = xmlDocument.CreateElement("Settings");
            // DocumentElement is still null here, so the declaration goes at the end of the empty
            // document, ahead of the root appended next.
            xmlDocument.InsertBefore(xmlDeclaration, xmlDocument.DocumentElement);
            xmlDocument.AppendChild(root);
            xmlDocument.Save(settingFilePath);

            //Need to set the permissions so that TSCP and products can read and write to this file
            var fSecurity = File.GetAccessControl(settingFilePath);
            var sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            fSecurity.AddAccessRule(new FileSystemAccessRule(sid, FileSystemRights.Modify, AccessControlType.Allow));
            File.SetAccessControl(settingFilePath, fSecurity);

            return xmlDocument;
        }

        private static string XmlDocumentToString(XmlDocument document)
        {
            return document.OuterXml;
        }

        /// <summary>
        /// Writes the whole document back to Settings.xml under the lock after logging its full
        /// text. An UnauthorizedAccessException is written to the event log and not passed on, so
        /// callers carry on as if the save succeeded.
        /// </summary>
        private static void SaveSettingsFileDocument(XmlDocument document)
        {
            try
            {
                Logging.Info(string.Format(CultureInfo.InvariantCulture, "SaveSettingsFileDocument: {0}", XmlDocumentToString(document)));

                using (new FileLocker(_timeToWaitForFile))
                {
                    document.Save(GetSettingsFilePath(XmlType.ProductSetting, new KeyValuePair<string, string>()));
                }
            }
            catch (UnauthorizedAccessException e)
            {
                EventLogHelper.WriteTypeEntry(e, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Deletes the file under the lock if it exists, logging and rethrowing any failure. A
        /// missing file is only logged.
        /// </summary>
        private static void RemoveSettingsFileDocument(XmlType type, KeyValuePair<string, string> productKey = new KeyValuePair<string, string>())
        {
            var path = GetSettingsFilePath(type, productKey);
            if (File.Exists(path))
            {
                using (new FileLocker(_timeToWaitForFile))
                {
                    try
                    {
                        File.Delete(GetSettingsFilePath(type, productKey));
                        return;
                    }
                    catch (Exception ex)
                    {
                        Logging.Exception(ex);
                        throw;
                    }
                }
            }
            
            Logging.Info(string.Format(CultureInfo.InvariantCulture, "File {0} does not exist.", GetSettingsFilePath(type, productKey)));
        }

        /// <summary>
        /// Creates the common folder on first use and grants Users ReadAndExecute on it, inherited
        /// by subfolders. A rights failure is logged to the event log and ignored. ProductUpdate
        /// files are named name-version.xml, so key Foo with 2.1 gives Foo-2.1.xml. Any other type
        /// maps to Settings.xml and ignores the key.
        /// </summary>
        internal static string GetSettingsFilePath(XmlType type, KeyValuePair<string, string> productKey = new KeyValuePair<string, string>())
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"ObsaDex\Updater");

            if (!Directory.Exists(path))
            {
                try
                {
                    //Create the folder
                    Directory.CreateDirectory(path);
                    var dSecurity = Directory.GetAccessControl(path);

                    //Need to set the permissions so that TSCP and products can read this folder; the settings files grant them writing
                    var sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                    dSecurity.AddAccessRule(new FileSystemAccessRule(sid, FileSystemRights.ReadAndExecute, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                    Directory.SetAccessControl(path, dSecurity);
                }
                catch (UnauthorizedAccessException exception)
                {
                    EventLogHelper.WriteTypeEntry(exception, EventLogEntryType.Error);
                }
            }

            if (type == XmlType.ProductUpdate)
            {
                path += @"\" + productKey.Key + "-" + productKey.Value + ".xml";
            }
            else
            {
                path += @"\" + "Settings.xml";
            }

            return path;
        }

        #endregion
	}
}
