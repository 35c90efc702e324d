// Stand-in for the dynamic DNS service that the program's default URLs name, which can't be reached from here.
// Listens on 127.0.0.1 only. /checkip.html shows the caller's address as this service sees it;
// /auth/dynamic.html?dnsto=IP&host=HOST,HOST points each host at IP, behind HTTP Basic with the given user name and password.
// Start: mono DynDnsStub.exe PORT USERNAME PASSWORD
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace DynDnsStub
{
	internal static class Program
	{
		private static Dictionary<string, string> hosts = new Dictionary<string, string>();

		private static void Main(string[] args)
		{
			string login = args[1] + ":" + args[2];
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
			listener.Start();
			Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				HttpListenerRequest request = context.Request;
				HttpListenerResponse response = context.Response;
				string answer;
				if (request.Url.AbsolutePath == "/checkip.html")
				{
					answer = "<html><body>IP Address: " + request.RemoteEndPoint.Address + "</body></html>";
				}
				else if (request.Url.AbsolutePath != "/auth/dynamic.html")
				{
					response.StatusCode = 404;
					answer = "<ERROR no such page>";
				}
				else if (Credentials(request) != login)
				{
					response.StatusCode = 401;
					response.AddHeader("WWW-Authenticate", "Basic realm=\"DynDns\"");
					answer = "<ERROR wrong user name or password>";
				}
				else
				{
					answer = Update(request.QueryString["dnsto"], request.QueryString["host"]);
				}
				byte[] body = Encoding.UTF8.GetBytes(answer);
				response.ContentType = "text/html";
				response.OutputStream.Write(body, 0, body.Length);
				response.Close();
			}
		}

		private static string Credentials(HttpListenerRequest request)
		{
			string header = request.Headers["Authorization"];
			if (header == null || !header.StartsWith("Basic "))
			{
				return null;
			}
			return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
		}

		private static string Update(string ip, string list)
		{
			StringBuilder answer = new StringBuilder();
			foreach (string name in (list ?? "").Split(','))
			{
				string host = name.Trim();
				if (host.Length == 0)
				{
					continue;
				}
				string before;
				hosts.TryGetValue(host, out before);
				hosts[host] = ip;
				Console.WriteLine(host + ": " + (before ?? "(none)") + " -> " + ip);
				answer.Append("<SUCCESS HOST=\"" + host + "\" IP=\"" + ip + "\">\n");
			}
			return answer.Length > 0 ? answer.ToString() : "<ERROR no host given>";
		}
	}
}
