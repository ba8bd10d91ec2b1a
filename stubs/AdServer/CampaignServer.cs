// Stand-in for the banner campaign server: a small HTTP server on 127.0.0.1 that answers
// GET /api/v1/campaign/{id} with a small JSON campaign naming that id, and 404 to anything else.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace AdServer
{
	public class CampaignServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();

		public int Port { get; private set; }

		// The URL the fetcher formats with its game id.
		public string CampaignUrl { get { return "http://127.0.0.1:" + Port + "/api/v1/campaign/{0}"; } }

		// Port 0 takes any free one.
		public CampaignServer(int port)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(Serve);
		}

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				Match match = Regex.Match(context.Request.Url.AbsolutePath, "^/api/v1/campaign/([^/]+)$");
				string body = "{\"error\":\"not found\"}";
				context.Response.StatusCode = 404;
				if (context.Request.HttpMethod == "GET" && match.Success)
				{
					string id = match.Groups[1].Value;
					body = "{\"campaign\":{\"gameID\":\"" + id + "\",\"name\":\"Campaign for game " + id + "\",\"banners\":[]}}";
					context.Response.StatusCode = 200;
				}
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
