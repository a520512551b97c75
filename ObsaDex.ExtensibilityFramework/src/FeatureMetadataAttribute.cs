/*
 * Lets a feature class declare, as MEF metadata, the app API version it targets.
 */
using System;
using System.ComponentModel.Composition;

namespace ObsaDex.ExtensibilityFramework
{
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class)]
	public class FeatureMetadataAttribute : Attribute
	{
		public string AppAPIVersion { get; }
		public FeatureMetadataAttribute(string apiVersion)
		{
			AppAPIVersion = apiVersion;
		}
	}
}
