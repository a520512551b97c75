/*
 * Checks the SDK's task helper `ContinueAndPropagateExceptions` and the `IRestResponse` extensions
 * `Content` and `ToErrorString`. The helper must pass a task's result through the mapping
 * function. It must also let faults, exceptions thrown by the mapper, and cancellation reach the
 * awaiter, unless a handler sets the outcome through the `TaskCompletionSource`. `Response` builds
 * a `RestResponse` holding only a status, a description and a raw UTF-8 body.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Sdk.Common;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;
using RestSharp.Portable;
using Xunit;

namespace ObsaDex.CloudServices.Sdk.Common.Tests
{
	public class SdkCommonTests
	{
		[Fact]
		public async Task ContinueAndPropagateExceptionsPassesTheResultOn()
		{
			Assert.Equal("42", await Task.FromResult(42).ContinueAndPropagateExceptions(n => n.ToString()));
			Assert.Equal(7, await Task.Delay(1).ContinueAndPropagateExceptions(() => 7));
		}

		[Fact]
		public async Task ContinueAndPropagateExceptionsPassesFaultsAndCancellationThrough()
		{
			var failed = Task.FromException<int>(new InvalidOperationException("first"));
			var e = await Assert.ThrowsAsync<InvalidOperationException>(() => failed.ContinueAndPropagateExceptions(n => n.ToString()));
			Assert.Equal("first", e.Message);

			// The handler receives the failed task and the completion source; its `SetException`
			// replaces the original `"first"` exception.
			var handled = failed.ContinueAndPropagateExceptions(n => n.ToString(), (task, tcs) => tcs.SetException(new ArgumentException("handled")));
			Assert.Equal("handled", (await Assert.ThrowsAsync<ArgumentException>(() => handled)).Message);

			var throwing = Task.FromResult(1).ContinueAndPropagateExceptions<int, string>(n => throw new FormatException());
			await Assert.ThrowsAsync<FormatException>(() => throwing);

			var canceled = Task.FromCanceled<int>(new CancellationToken(true));
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => canceled.ContinueAndPropagateExceptions(n => n));
		}

		[Fact]
		public void ResponseContentAndErrorStringReadTheBodyAndTheApiMessage()
		{
			var error = Response(HttpStatusCode.BadRequest, "{\"message\":\"name is taken\"}");
			Assert.Equal("{\"message\":\"name is taken\"}", error.Content());
			// A JSON body with a `message` field produces the `errorMesage` form, spelled as the
			// code spells it.
			Assert.Equal("API failure occurred. errorMesage: name is taken statusCode: BadRequest statusDescription: Bad Request", error.ToErrorString());

			// A body that is not JSON falls back to the `apiCallStatus` form, which ends with the
			// raw content.
			var notJson = Response(HttpStatusCode.BadGateway, "gateway down");
			Assert.Contains("apiCallStatus: BadGateway", notJson.ToErrorString());
			Assert.EndsWith("content of response: gateway down", notJson.ToErrorString());

			Assert.Equal(string.Empty, Response(HttpStatusCode.NoContent, "").Content());
		}

		private static IRestResponse Response(HttpStatusCode status, string body) => new RestResponse
		{
			StatusCode = status,
			StatusDescription = status == HttpStatusCode.BadRequest ? "Bad Request" : status.ToString(),
			RawBytes = Encoding.UTF8.GetBytes(body)
		};
	}
}
