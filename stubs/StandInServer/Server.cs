// Stand-in for the outside HTTP services that the parts call (the vendor's cloud services, the Dropbox API,
// the screencast REST service, update downloads): one HttpListener on 127.0.0.1, one file per service.
// Each service keeps what it is sent in memory and answers from it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace StandInServer
{
	/// <summary>One outside service; answers the requests it knows and returns false for the others.</summary>
	public interface IService
	{
		bool Handle(HttpListenerContext context, Server server);
	}

	/// <summary>
	/// Every stood-in service shares this one plain-HTTP listener on the loopback address and is
	/// told apart only by the request path, unlike the real Dropbox API, which answers only over
	/// HTTPS on its own hosts.
	/// </summary>
	public sealed class Server : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly IService[] _services;

		public int Port { get; }
		public string BaseUrl => $"http://127.0.0.1:{Port}/";

		private Server(int port)
		{
			Port = port == 0 ? FreePort() : port;
			_services = typeof(Server).Assembly.GetTypes()
				.Where(t => typeof(IService).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
				.OrderBy(t => t.Name)
				.Select(t => (IService)Activator.CreateInstance(t)).ToArray();
			_listener.Prefixes.Add(BaseUrl);
			_listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		/// <summary>Starts the server on 127.0.0.1; port 0 takes a free one.</summary>
		public static Server Start(int port = 0) => new Server(port);

		public T Service<T>() where T : IService => _services.OfType<T>().Single();

		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Loop()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			try
			{
				if (!_services.Any(s => s.Handle(context, this)))
				{
					Text(context, 404, "no stand-in route for " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
				}
			}
			catch (Exception e)
			{
				try { Text(context, 500, e.ToString()); } catch (Exception) { }
			}
			finally
			{
				try { context.Response.Close(); } catch (Exception) { }
			}
		}

		public static byte[] Body(HttpListenerContext context)
		{
			using (var memory = new MemoryStream())
			{
				context.Request.InputStream.CopyTo(memory);
				return memory.ToArray();
			}
		}

		public static string BodyText(HttpListenerContext context) => Encoding.UTF8.GetString(Body(context));

		public static void Bytes(HttpListenerContext context, int status, byte[] body, string contentType)
		{
			context.Response.StatusCode = status;
			if (contentType != null) context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		public static void Text(HttpListenerContext context, int status, string text, string contentType = "text/plain; charset=utf-8") =>
			Bytes(context, status, Encoding.UTF8.GetBytes(text ?? ""), contentType);

		public static void Json(HttpListenerContext context, int status, object value) =>
			Text(context, status, JsonConvert.SerializeObject(value), "application/json; charset=utf-8");

		public void Dispose()
		{
			_listener.Close();
		}
	}

	internal static class Program
	{
		private static void Main(string[] args)
		{
			using (var server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080))
			{
				Console.WriteLine("stand-in server listening on " + server.BaseUrl + " (Enter stops it)");
				if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
