using System;
using ObsaDex.CloudServices.Sdk.Common;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;
using RestSharp.Portable;

namespace Examples
{
	/// <summary>
	/// The shared cloud SDK helpers (ObsaDex.CloudServices.Sdk.Common): <c>sdkcommon &lt;baseUrl&gt; &lt;path&gt; [path ...]</c> GETs each path with a
	/// multiplexing hint header, chains the answer with ContinueAndPropagateExceptions and prints its Content() when it
	/// succeeded or ToErrorString() when it didn't (a fault that passes through ends the run), then the assembly's title and version.
	/// </summary>
	public static class SdkCommonExample
	{
		public static int Run(string[] args)
		{
			if (args.Length < 2)
			{
				Console.WriteLine("usage: sdkcommon <baseUrl> <path> [path ...]");
				return 2;
			}
			var client = new RestClient(new Uri(args[0])) { IgnoreResponseStatusCode = true };
			IMultiplexingHint hint = new ClientIdMultiplexingHint("sdkcommon-example");
			Console.WriteLine($"hint {hint.GetName()}: {hint.GetValue()}");
			for (var i = 1; i < args.Length; i++)
			{
				var request = new RestRequest(args[i]).AddHeader(hint.GetName(), hint.GetValue());
				try
				{
					var text = client.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
						(int)response.StatusCode < 400 ? response.Content() : response.ToErrorString()).Result;
					Console.WriteLine($"{args[i]}: {text}");
				}
				catch (AggregateException e)
				{
					Console.WriteLine($"{args[i]} failed: {e.GetBaseException().Message}");
					return 1;
				}
			}
			var assembly = typeof(IMultiplexingHint).Assembly;
			Console.WriteLine($"{assembly.GetTitle()}, {assembly.GetVersion()}");
			return 0;
		}
	}
}
