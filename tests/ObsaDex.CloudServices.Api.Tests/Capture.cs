/*
 * Runs a small HTTP listener on a free loopback port that records every request it gets and
 * answers each with the same status, JSON body and extra headers given to the constructor; tests
 * point a client at Url and then inspect Requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Tests
{
	/// <summary>A listener on 127.0.0.1 that records each request and answers it with one fixed status, body and headers.</summary>
	internal sealed class Capture : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();

		public Capture(int status, string json, params string[] headers)
		{
			// Port 0 lets the system choose a free port, which is read and released so
			// HttpListener can take it.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
			probe.Stop();
			_listener.Prefixes.Add(Url);
			_listener.Start();
			Task.Run(async () =>
			{
				while (_listener.IsListening)
				{
					var context = await _listener.GetContextAsync();
					var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					// Each request is recorded before its response is written, so by the time a
					// client call returns its request is already in the list.
					lock (Requests) Requests.Add(new Seen { Method = context.Request.HttpMethod, RawUrl = context.Request.RawUrl, Body = body, Headers = context.Request.Headers });
					context.Response.StatusCode = status;
					// headers is read as name and value pairs; an odd trailing name is skipped.
					for (var i = 0; i + 1 < headers.Length; i += 2) context.Response.Headers.Add(headers[i], headers[i + 1]);
					context.Response.ContentType = "application/json";
					var bytes = Encoding.UTF8.GetBytes(json);
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			});
		}

		public string Url { get; }
		public List<Seen> Requests { get; } = new List<Seen>();

		/// <summary>
		/// Closing the listener stops the accept loop.
		/// </summary>
		public void Dispose() => _listener.Close();

		public class Seen
		{
			public string Method, RawUrl, Body;
			public System.Collections.Specialized.NameValueCollection Headers;
		}
	}
}
