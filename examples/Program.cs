/*
 * Finds every type in this assembly whose name ends in Example, matches args[0] plus Example
 * ignoring case, and calls that type's static Run with the remaining arguments, returning its exit
 * code. A missing or unknown name lists the choices and returns 2.
 */
using System;
using System.Linq;

namespace Examples
{
	/// <summary>Runs one example: <c>Examples.exe &lt;name&gt; [args]</c> calls the class <c>&lt;name&gt;Example</c>'s Run(args).</summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			var examples = typeof(Program).Assembly.GetTypes().Where(t => t.Name.EndsWith("Example")).ToList();
			var example = args.Length == 0 ? null
				: examples.FirstOrDefault(t => string.Equals(t.Name, args[0] + "Example", StringComparison.OrdinalIgnoreCase));
			if (example == null)
			{
				Console.WriteLine("usage: Examples.exe <name> [args]; names: "
					+ string.Join(", ", examples.Select(t => t.Name.Substring(0, t.Name.Length - "Example".Length).ToLowerInvariant()).OrderBy(n => n)));
				return 2;
			}
			// Reflection wraps any exception thrown inside Run in TargetInvocationException. The
			// boxed result is unboxed back to int.
			return (int)example.GetMethod("Run").Invoke(null, new object[] { args.Skip(1).ToArray() });
		}
	}
}
