/*
 * Checks Form1 without any network service. The tests cover the defaults and registry key it
 * creates on start, how Save writes the text boxes to the registry and how a new start reads them
 * back, how the tray icon hides and restores the window, and what a timer tick shows. Each test
 * starts from a cleared key, and all of them share one registry, which is why the assembly turns
 * off parallel runs.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static Parm_Setting.Tests.Window;

namespace Parm_Setting.Tests
{
	public class WindowTests
	{
		public WindowTests()
		{
			// Deleting the whole key tree makes Start fall back to its defaults in every test.
			ClearRegistry();
		}

		[Fact]
		public void Start_creates_the_key_and_shows_the_defaults()
		{
			Form1 form = Start();
			Assert.NotNull(Registry.LocalMachine.OpenSubKey(KeyPath));
			Assert.Equal("", Text(form, "Login"));
			Assert.Equal("", Text(form, "Senha"));
			Assert.Equal("www.mysite.com.br", Text(form, "Host"));
			Assert.Equal("http://dynamic.zoneedit.com/checkip.html", Text(form, "GetIPURL"));
			Assert.Equal("http://dynamic.zoneedit.com/auth/dynamic.html?dnsto=$IP$&host=$HOST$", Text(form, "SetIPURL"));
			Assert.Equal("IP Address:", Text(form, "IP_Prefix"));
			Assert.Equal("0.0.0.0", Text(form, "Last_IP"));
			Assert.Equal("Current IP: 0.0.0.0", form.notifyIcon1.Text);
			Assert.Equal("Current IP: 0.0.0.0", form.notifyIcon1.BalloonTipText);
			form.Close();
			// Removing the key while no form is open checks that the next start creates it again.
			Registry.LocalMachine.DeleteSubKeyTree(KeyPath);
			form = Start();
			Assert.NotNull(Registry.LocalMachine.OpenSubKey(KeyPath));
			form.Close();
			// A Password value written as a plain string is still shown as the password on start.
			Store("Password", "kept in plain text before");
			form = Start();
			Assert.Equal("kept in plain text before", Text(form, "Senha"));
			form.Close();
		}

		[Fact]
		public void Save_writes_the_fields_and_the_next_start_shows_them()
		{
			// Stored IP that Save must keep, although Last_IP is edited below.
			Store("IP", "10.0.0.7");
			Form1 form = Start();
			string[] fields = { "Login", "Senha", "Host", "GetIPURL", "SetIPURL", "IP_Prefix" };
			// Registry value names, in the same order as the text boxes above.
			string[] values = { "Login", "Password", "Hosts", "IPDetectURL", "SetNewIPURL", "IPDetectPrefix" };
			for (int i = 0; i < fields.Length; i++)
			{
				Get<TextBox>(form, fields[i]).Text = "typed " + values[i];
			}
			Get<TextBox>(form, "Last_IP").Text = "typed IP";
			Get<Button>(form, "Salva").PerformClick();
			// After Save, Last_IP shows the stored IP again and not the typed text.
			Assert.Equal("10.0.0.7", Text(form, "Last_IP"));
			form.Close();
			for (int i = 0; i < fields.Length; i++)
			{
				// Password is the one value not stored as a string, so the as cast yields null for
				// it.
				Assert.Equal(values[i] == "Password" ? null : "typed " + values[i], Stored(values[i]) as string);
			}
			// The stored bytes do not contain the typed password, yet the next start shows it, so
			// the form turns them back into text.
			Assert.DoesNotContain("typed Password", Encoding.UTF8.GetString((byte[])Stored("Password")));
			Assert.Equal("10.0.0.7", Stored("IP"));
			form = Start();
			for (int i = 0; i < fields.Length; i++)
			{
				Assert.Equal("typed " + values[i], Text(form, fields[i]));
			}
			Assert.Equal("10.0.0.7", Text(form, "Last_IP"));
			form.Close();
		}

		[Fact]
		public void Tray_hides_on_minimize_restores_and_closes()
		{
			Form1 form = Start();
			ToolStripMenuItem restore = Get<ToolStripMenuItem>(form, "toolStripMenuItem1");
			ToolStripMenuItem close = Get<ToolStripMenuItem>(form, "toolStripMenuItem2");
			Assert.Same(form.notifyIcon1.ContextMenuStrip, restore.Owner);
			Assert.Same(restore.Owner, close.Owner);
			// The menu item, a double click and a balloon click must each bring the window back.
			Action[] restores = { restore.PerformClick, () => Raise(form.notifyIcon1, "OnDoubleClick"), () => Raise(form.notifyIcon1, "OnBalloonTipClicked") };
			foreach (Action show in restores)
			{
				form.WindowState = FormWindowState.Minimized;
				// Minimizing hides the form; Settle lets each state change take effect before the
				// check.
				Settle();
				Assert.False(form.Visible);
				show();
				Settle();
				Assert.Equal(FormWindowState.Normal, form.WindowState);
			}
			Timer timer = Get<Timer>(form, "timer1");
			bool stopped = false, removed = false;
			// Records the state while the form closes, because afterwards it is disposed.
			form.FormClosed += delegate
			{
				stopped = !timer.Enabled;
				removed = form.notifyIcon1.Icon == null;
			};
			close.PerformClick();
			Assert.True(form.IsDisposed);
			Assert.True(stopped);
			Assert.True(removed);
		}

		[Fact]
		public void Timer_tick_shows_the_stored_IP()
		{
			Form1 form = Start();
			Timer timer = Get<Timer>(form, "timer1");
			// Ticks every 30 seconds; raising OnTick directly avoids the wait.
			Assert.Equal(30000, timer.Interval);
			Assert.True(timer.Enabled);
			// Written without the form's knowledge, so the tick itself must read the registry.
			Store("IP", "192.0.2.44");
			Raise(timer, "OnTick");
			Assert.Equal("192.0.2.44", Text(form, "Last_IP"));
			Assert.Equal("Current IP: 192.0.2.44", form.notifyIcon1.Text);
			Assert.Equal("Current IP: 192.0.2.44", form.notifyIcon1.BalloonTipText);
			form.Close();
		}
	}
}
