/*
 * Drives Form1's Get_IP button against the local DynDnsStub process, which each test instance
 * launches under mono on a free loopback port and kills in Dispose. Each line the process prints,
 * including one per host it updates, goes into a shared list, so tests can check which updates
 * arrived. Tests type the settings into the form's text boxes, then read the outcome from the
 * registry, the form and the message boxes the click opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Parm_Setting.Tests.Window;

namespace Parm_Setting.Tests
{
	// Get Actual IP against the dynamic DNS stand-in in stubs/, started here on a free loopback port.
	public class GetIPTests : IDisposable
	{
		private Process service;

		/// <summary>
		/// Filled by the output reader thread and read by the test thread, so every access locks
		/// it; its first line is the Listening banner.
		/// </summary>
		private List<string> changes = new List<string>();

		private string url;

		public GetIPTests()
		{
			ClearRegistry();
			// Binding to port 0 lets the system pick a free port; stopping the listener at once
			// leaves that port for the service to bind.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			url = "http://127.0.0.1:" + port + "/";
			ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DynDnsStub.exe") + " " + port + " dyn-user dyn-pass");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			service = Process.Start(start);
			// The handler is attached before BeginOutputReadLine so no line is lost; e.Data is
			// null once the output ends.
			service.OutputDataReceived += (sender, e) =>
			{
				lock (changes)
				{
					changes.Add(e.Data);
				}
			};
			service.BeginOutputReadLine();
			// Blocks until the service listens, so no request can come before it is ready.
			WaitFor("Listening");
		}

		public void Dispose()
		{
			service.Kill();
		}

		private List<string> WaitFor(string start)
		{
			// Polls at most 200 times at 50 ms, about ten seconds, and returns a copy so callers
			// can read it outside the lock.
			for (int i = 0; i < 200; i++)
			{
				lock (changes)
				{
					if (changes.Exists(line => line != null && line.StartsWith(start)))
					{
						return new List<string>(changes);
					}
				}
				Thread.Sleep(50);
			}
			throw new TimeoutException("the stand-in printed no line starting with " + start);
		}

		private Form1 StartOnService(string password)
		{
			Form1 form = Start();
			Get<TextBox>(form, "Login").Text = "dyn-user";
			Get<TextBox>(form, "Senha").Text = password;
			// Two hosts, the second quoted and followed by a line break; the tests expect both to
			// reach the service as a.example and b.example.
			Get<TextBox>(form, "Host").Text = "a.example,'b.example'\r\n";
			Get<TextBox>(form, "GetIPURL").Text = url + "checkip.html";
			Get<TextBox>(form, "SetIPURL").Text = url + "auth/dynamic.html?dnsto=$IP$&host=$HOST$";
			return form;
		}

		private List<string> GetActualIP(Form1 form)
		{
			// Returns the texts of the message boxes the click opened; an empty list means none
			// appeared.
			return Messages(Get<Button>(form, "Get_IP").PerformClick);
		}

		[Fact]
		public void A_changed_IP_is_stored_and_set_for_every_host()
		{
			Form1 form = StartOnService("dyn-pass");
			Assert.Empty(GetActualIP(form));
			// The service reports the caller's address, which over loopback is 127.0.0.1.
			Assert.Equal("127.0.0.1", Stored("IP"));
			Assert.Equal("127.0.0.1", Text(form, "Last_IP"));
			Assert.Equal("Current IP: 127.0.0.1", form.notifyIcon1.Text);
			// The update lines come from another process, so the test waits for the second host's
			// line.
			List<string> printed = WaitFor("b.example");
			Assert.Contains("a.example: (none) -> 127.0.0.1", printed);
			Assert.Contains("b.example: (none) -> 127.0.0.1", printed);
			form.Close();
		}

		[Fact]
		public void An_unchanged_IP_makes_no_update_call()
		{
			// Equals what the service will report, so the form must not send an update.
			Store("IP", "127.0.0.1");
			Form1 form = StartOnService("dyn-pass");
			Assert.Empty(GetActualIP(form));
			WebClient client = new WebClient();
			client.Credentials = new NetworkCredential("dyn-user", "dyn-pass");
			// A marker update sent directly after the click; once its line shows up, any update
			// the form had sent would already be in the list.
			client.DownloadString(url + "auth/dynamic.html?dnsto=192.0.2.1&host=end.example");
			List<string> printed = WaitFor("end.example");
			// Skips the Listening banner, so the marker must be the only line after it.
			Assert.Equal(new[] { "end.example: (none) -> 192.0.2.1" }, printed.GetRange(1, printed.Count - 1));
			form.Close();
		}

		[Fact]
		public void A_wrong_password_keeps_the_stored_IP()
		{
			Store("IP", "10.0.0.1");
			// The service answers 401 to this password.
			Form1 form = StartOnService("wrong");
			Assert.Equal(new[] { "Failing to register new IP" }, GetActualIP(form));
			Assert.Equal("10.0.0.1", Stored("IP"));
			form.Close();
		}

		[Fact]
		public void A_page_without_the_prefix_or_a_tag_after_it_is_reported()
		{
			Form1 form = StartOnService("dyn-pass");
			// Not on the page, so the form reports it and shows the page body in a second box.
			Get<TextBox>(form, "IP_Prefix").Text = "Your IP:";
			List<string> shown = GetActualIP(form);
			Assert.Equal(2, shown.Count);
			Assert.Equal("Prefix not found on documment.", shown[0]);
			Assert.Contains("IP Address: 127.0.0.1", shown[1]);
			// Found, but the page ends with it, so no closing tag follows.
			Get<TextBox>(form, "IP_Prefix").Text = "</html>";
			Assert.Equal(new[] { "Sufix not found on documment." }, GetActualIP(form));
			// The registry was cleared in the constructor and neither attempt stored an IP.
			Assert.Null(Stored("IP"));
			form.Close();
		}
	}
}
