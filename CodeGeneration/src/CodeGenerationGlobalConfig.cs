/*
 * XML-serializable root config in which repeated "source" elements form a string list and repeated
 * "config" elements form CodeGenConfig entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CodeGeneration
{
    [XmlRoot("root")]
    public class CodeGenerationGlobalConfig
    {    
        [XmlElement("source")]
        public List<string> SourceAssembly { get; set; }

        [XmlElement("config")]
        public List<CodeGenConfig> Configurations { get; set; }
    }
}
