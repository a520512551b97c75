/*
 * Deserializes the XML file named by the first argument into a CodeGenerationGlobalConfig and
 * prints its source assemblies, then, for each configuration, its output settings and each source
 * list as one comma-joined line.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using CodeGeneration;

namespace Examples
{
	/// <summary>The wrapper generator's configuration (CodeGeneration): <c>codegen &lt;config.xml&gt;</c> reads the file and prints what it holds.</summary>
	public static class CodeGenExample
	{
		public static int Run(string[] args)
		{
			CodeGenerationGlobalConfig config;
			using (var reader = File.OpenText(args[0]))
			{
				// A document that does not match the config type's XML shape throws here, before
				// anything is printed.
				config = (CodeGenerationGlobalConfig)new XmlSerializer(typeof(CodeGenerationGlobalConfig)).Deserialize(reader);
			}
			Console.WriteLine("sources: " + string.Join(", ", config.SourceAssembly));
			foreach (var c in config.Configurations)
			{
				Console.WriteLine($"config {c.OutputPath} (dependency {c.Dependency}, prefix {c.DataClassPrefix}, namespace {c.InteropNamespace})");
				Console.WriteLine("  assemblies: " + string.Join(", ", c.ManagedAssemblyNames));
				Console.WriteLine("  data objects: " + string.Join(", ", c.DataTypeStrings));
				Console.WriteLine("  controllers: " + string.Join(", ", c.ControllerSources));
				Console.WriteLine("  interfaces: " + string.Join(", ", c.InterfaceSources));
			}
			return 0;
		}
	}
}
