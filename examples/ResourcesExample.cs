using System;
using System.Linq;
using System.Reflection;

namespace Examples
{
	/// <summary>The sign-in UI strings (Identity.Product.UI.Resources): <c>resources [name]</c> prints one string, or every one.</summary>
	public static class ResourcesExample
	{
		public static int Run(string[] args)
		{
			foreach (var property in typeof(Identity.Product.UI.Resources.Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
				.Where(p => p.PropertyType == typeof(string) && (args.Length == 0 || p.Name == args[0])))
			{
				Console.WriteLine($"{property.Name} = {property.GetValue(null)}");
			}
			return 0;
		}
	}
}
