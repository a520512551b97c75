/*
 * Reads one hand-written configuration document through XmlSerializer and checks where each
 * element and attribute ends up. Repeated elements fill lists, and XML attributes fill scalar
 * properties. The second config sets only OutputPath, so its assertions show the values the type
 * keeps when elements are absent.
 */
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace CodeGeneration.Tests
{
	public class CodeGenConfigTests
	{
		[Fact]
		public void AConfigurationFileReadsWithEveryListAndAttribute()
		{
			const string xml = @"<root>
  <source>Editor.Model.dll</source>
  <source>Editor.Controllers.dll</source>
  <config OutputPath=""Generated\Model"" Dependency=""Core"">
    <ManagedAssemblyNames><ManagedAssemblyName>Editor.Model</ManagedAssemblyName></ManagedAssemblyNames>
    <DataClassPrefix>MODEL_API</DataClassPrefix>
    <dataobject>Editor.Model.Shape</dataobject>
    <dataobject>Editor.Model.Color</dataobject>
    <controller>Editor.Controllers.IShapeController</controller>
    <interface>Editor.Controllers.IShapeView</interface>
  </config>
  <config OutputPath=""Generated\Tools"" />
</root>";
			// The XML comes straight from a StringReader with no file or schema involved, so only
			// the type's XML mapping decides which property each element fills.
			var config = (CodeGenerationGlobalConfig)new XmlSerializer(typeof(CodeGenerationGlobalConfig)).Deserialize(new StringReader(xml));

			Assert.Equal(new[] { "Editor.Model.dll", "Editor.Controllers.dll" }, config.SourceAssembly);
			Assert.Equal(2, config.Configurations.Count);
			var model = config.Configurations[0];
			Assert.Equal(@"Generated\Model", model.OutputPath);
			Assert.Equal("Core", model.Dependency);
			Assert.Equal("MODEL_API", model.DataClassPrefix);
			Assert.Equal(new[] { "Editor.Model" }, model.ManagedAssemblyNames);
			Assert.Equal(new[] { "Editor.Model.Shape", "Editor.Model.Color" }, model.DataTypeStrings);
			Assert.Equal(new[] { "Editor.Controllers.IShapeController" }, model.ControllerSources);
			Assert.Equal(new[] { "Editor.Controllers.IShapeView" }, model.InterfaceSources);
			// The second config has no DataClassPrefix element, so this value is the type's own
			// default. It is not MODEL_API carried over from the first config.
			Assert.Equal("AFX_EXT_CLASS", config.Configurations[1].DataClassPrefix);
			Assert.Empty(config.Configurations[1].DataTypeStrings);
		}
	}
}
