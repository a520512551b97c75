/*
 * Collects Resources' public static string properties by reflection, checks there are exactly 51,
 * and reads each one to confirm it is neither blank nor missing. Adding or removing a string means
 * changing the 51.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace Identity.Product.UI.Resources.Tests
{
	public class ResourcesTests
	{
		[Fact]
		public void EachStringIsReadFromTheEmbeddedResources()
		{
			var properties = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
				.Where(p => p.PropertyType == typeof(string)).ToList();

			Assert.Equal(51, properties.Count);
			Assert.All(properties, p => Assert.False(string.IsNullOrWhiteSpace((string)p.GetValue(null)), p.Name));
		}
	}
}
