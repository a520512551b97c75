/*
 * Holds code-generation settings that XmlSerializer reads from and writes to XML as attributes and
 * elements; the XmlIgnore lists of Type are never serialized and are filled by other code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace CodeGeneration
{
    [Serializable]
    public class CodeGenConfig
    {
        [XmlAttribute]
        public string OutputPath { get; set; }

        [XmlArrayItem("ManagedAssemblyName")]
        public List<string> ManagedAssemblyNames = new List<string>();

        /// <summary>
        /// This property is get-only, so XmlSerializer neither writes nor reads it, and it always
        /// holds its default.
        /// </summary>
        public string InteropNamespace { get; } = "GeneratedClasses";

        public string DataClassPrefix { get; set; } = "AFX_EXT_CLASS";

        [XmlAttribute]
        public string Dependency { get; set; }

        [XmlElement("dataobject")]
        public List<string> DataTypeStrings = new List<string>();

        [XmlElement("controller")]
        public List<string> ControllerSources = new List<string>();

        [XmlElement("interface")]
        public List<string> InterfaceSources = new List<string>();

        [XmlIgnore]
        public List<Type> InterfaceTypes = new List<Type>();

        [XmlIgnore]
        public List<Type> DataTypes = new List<Type>();

        [XmlIgnore]
        public List<Type> IncludedTypes = new List<Type>();

        /// <summary>
        /// The two lists are joined lazily, so enumerating this sees their current contents:
        /// DataTypes first, then IncludedTypes, with duplicates kept.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Type> AllDataTypes => DataTypes.Concat(IncludedTypes);
    }
}
