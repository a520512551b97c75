using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ObsaDex.ExtensibilityFramework.Composition
{
	public class SafeDirectoryCatalog : ComposablePartCatalog
	{
		private readonly AggregateCatalog _catalog;

		public SafeDirectoryCatalog(string directory)
		{
			IEnumerable<string> files = Directory.EnumerateFiles(directory, "*.dll", SearchOption.AllDirectories);

			_catalog = new AggregateCatalog();

			foreach (var file in files)
			{
				try
				{
					var filePartCatalog = new AssemblyCatalog(file);

					// If there are no parts in this file, don't add it to the total catalog
					if (filePartCatalog.Parts.ToArray().Count() > 0)
					{
						_catalog.Catalogs.Add(filePartCatalog);
					}
				}
				catch (ReflectionTypeLoadException)
				{
					// Do nothing; skip the file
				}
				catch (BadImageFormatException)
				{
					// Do nothing; skip the file
				}
				catch (FileNotFoundException)
				{
					// Do nothing; skip the file
				}
			}
		}

		public override IQueryable<ComposablePartDefinition> Parts => _catalog.Parts;
	}
}
