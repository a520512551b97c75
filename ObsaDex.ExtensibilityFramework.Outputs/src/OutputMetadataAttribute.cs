/*
 * Class attribute that gives an output or import its id, read by reflection for Id;
 * MetadataAttribute also exposes it to MEF. DotNetVersion defaults to "4.6".
 */
using System;
using System.ComponentModel.Composition;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class OutputMetadataAttribute : Attribute, IOutputMetadata
    {
        public OutputMetadataAttribute(string outputId, string dotNetVersion = "4.6")
        {
            OutputId = outputId;
            DotNetVersion = dotNetVersion;
        }

        public String OutputId { get; }

        public string DotNetVersion { get; }
    } 
}
