using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
[assembly: AssemblyTitle("Parm_Setting")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Parm_Setting")]
[assembly: AssemblyCopyright("Copyright ©  2016")]
[assembly: AssemblyTrademark("")]
[assembly: ComVisible(false)]
[assembly: Guid("fa5acf81-1cf7-48f0-b0f8-5ca12c4acb35")]
[assembly: AssemblyFileVersion("1.0.0.0")]
namespace Parm_Setting
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
	}
}

namespace Parm_Setting
{
	public class Form1 : Form
	{
		protected string gCurIP;

		private IContainer components;

		internal TextBox IP_Prefix;

		internal Label Label6;

		internal Button Salva;

		internal Button Get_IP;

		internal TextBox Last_IP;

		internal TextBox GetIPURL;

		internal TextBox Senha;

		internal TextBox Host;

		internal TextBox Login;

		internal Label Label5;

		internal Label Label4;

		internal Label Label3;

		internal Label Label2;

		internal Label Label1;

		private PictureBox pictureBox2;

		private PictureBox pictureBox1;

		private ToolTip toolTip1;

		private Label label7;

		private Label label8;

		private LinkLabel linkLabel1;

		public NotifyIcon notifyIcon1;

		private ContextMenuStrip contextMenuStrip1;

		private ToolStripMenuItem toolStripMenuItem1;

		private ToolStripMenuItem toolStripMenuItem2;

		private Timer timer1;

		internal TextBox SetIPURL;

		internal Label label9;

		public Form1()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
			IP_Prefix = new TextBox();
			Label6 = new Label();
			Salva = new Button();
			Get_IP = new Button();
			Last_IP = new TextBox();
			GetIPURL = new TextBox();
			Senha = new TextBox();
			Host = new TextBox();
			Login = new TextBox();
			Label5 = new Label();
			Label4 = new Label();
			Label3 = new Label();
			Label2 = new Label();
			Label1 = new Label();
			pictureBox1 = new PictureBox();
			pictureBox2 = new PictureBox();
			toolTip1 = new ToolTip(components);
			label7 = new Label();
			label8 = new Label();
			linkLabel1 = new LinkLabel();
			notifyIcon1 = new NotifyIcon(components);
			contextMenuStrip1 = new ContextMenuStrip(components);
			toolStripMenuItem1 = new ToolStripMenuItem();
			toolStripMenuItem2 = new ToolStripMenuItem();
			timer1 = new Timer(components);
			SetIPURL = new TextBox();
			label9 = new Label();
			((ISupportInitialize)pictureBox1).BeginInit();
			((ISupportInitialize)pictureBox2).BeginInit();
			contextMenuStrip1.SuspendLayout();
			SuspendLayout();
			IP_Prefix.Location = new Point(84, 145);
			IP_Prefix.Name = "IP_Prefix";
			IP_Prefix.Size = new Size(271, 20);
			IP_Prefix.TabIndex = 29;
			IP_Prefix.Text = "IP Address:";
			toolTip1.SetToolTip(IP_Prefix, "Prefix on text to identify IP text");
			Label6.AutoSize = true;
			Label6.BackColor = Color.Transparent;
			Label6.Location = new Point(-1, 152);
			Label6.Name = "Label6";
			Label6.Size = new Size(84, 13);
			Label6.TabIndex = 28;
			Label6.Text = "IP Detect Prefix:";
			Label6.TextAlign = ContentAlignment.TopRight;
			Salva.Location = new Point(362, 126);
			Salva.Name = "Salva";
			Salva.Size = new Size(90, 23);
			Salva.TabIndex = 26;
			Salva.Text = "Save";
			Salva.UseVisualStyleBackColor = true;
			Salva.Click += new EventHandler(Salva_Click);
			Get_IP.Location = new Point(362, 67);
			Get_IP.Name = "Get_IP";
			Get_IP.Size = new Size(90, 23);
			Get_IP.TabIndex = 25;
			Get_IP.Text = "Get Actual IP";
			Get_IP.UseVisualStyleBackColor = true;
			Get_IP.Click += new EventHandler(Get_IP_Click);
			Last_IP.Location = new Point(84, 197);
			Last_IP.Name = "Last_IP";
			Last_IP.Size = new Size(271, 20);
			Last_IP.TabIndex = 24;
			Last_IP.Text = "0.0.0.0";
			toolTip1.SetToolTip(Last_IP, "Last know IP");
			GetIPURL.Location = new Point(84, 119);
			GetIPURL.Name = "GetIPURL";
			GetIPURL.Size = new Size(271, 20);
			GetIPURL.TabIndex = 23;
			GetIPURL.Text = "http://dynamic.zoneedit.com/checkip.html";
			toolTip1.SetToolTip(GetIPURL, "URL to discover IP");
			Senha.Location = new Point(84, 67);
			Senha.Name = "Senha";
			Senha.Size = new Size(271, 20);
			Senha.TabIndex = 22;
			toolTip1.SetToolTip(Senha, "Password to log in ZoneEdit to change IP");
			Senha.UseSystemPasswordChar = true;
			Host.Location = new Point(84, 93);
			Host.Name = "Host";
			Host.Size = new Size(271, 20);
			Host.TabIndex = 21;
			Host.Text = "www.mysite.com.br";
			toolTip1.SetToolTip(Host, "Host name to change IP");
			Login.Location = new Point(84, 41);
			Login.Name = "Login";
			Login.Size = new Size(271, 20);
			Login.TabIndex = 20;
			Login.Text = "Meu Login";
			toolTip1.SetToolTip(Login, "UserID to log in ZoneEdit to change IP");
			Label5.AutoSize = true;
			Label5.BackColor = Color.Transparent;
			Label5.Location = new Point(39, 202);
			Label5.Name = "Label5";
			Label5.Size = new Size(43, 13);
			Label5.TabIndex = 19;
			Label5.Text = "Last IP:";
			Label5.TextAlign = ContentAlignment.TopRight;
			Label4.AutoSize = true;
			Label4.BackColor = Color.Transparent;
			Label4.Location = new Point(4, 126);
			Label4.Name = "Label4";
			Label4.Size = new Size(80, 13);
			Label4.TabIndex = 18;
			Label4.Text = "IP Detect URL:";
			Label4.TextAlign = ContentAlignment.TopRight;
			Label3.AutoSize = true;
			Label3.BackColor = Color.Transparent;
			Label3.Location = new Point(51, 98);
			Label3.Name = "Label3";
			Label3.Size = new Size(32, 13);
			Label3.TabIndex = 17;
			Label3.Text = "Host:";
			Label3.TextAlign = ContentAlignment.TopRight;
			Label2.AutoSize = true;
			Label2.BackColor = Color.Transparent;
			Label2.Location = new Point(27, 72);
			Label2.Name = "Label2";
			Label2.Size = new Size(56, 13);
			Label2.TabIndex = 16;
			Label2.Text = "Password:";
			Label2.TextAlign = ContentAlignment.TopRight;
			Label1.AutoSize = true;
			Label1.BackColor = Color.Transparent;
			Label1.Location = new Point(23, 46);
			Label1.Name = "Label1";
			Label1.Size = new Size(60, 13);
			Label1.TabIndex = 15;
			Label1.Text = "UserName:";
			Label1.TextAlign = ContentAlignment.TopRight;
			pictureBox1.Image = Properties.Resources.bandeira;
			pictureBox1.Location = new Point(433, 2);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(27, 17);
			pictureBox1.TabIndex = 32;
			pictureBox1.TabStop = false;
			pictureBox2.BackColor = Color.Transparent;
			pictureBox2.Image = Properties.Resources.img_logo_login;
			pictureBox2.Location = new Point(2, 2);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new Size(216, 33);
			pictureBox2.TabIndex = 31;
			pictureBox2.TabStop = false;
			label7.Anchor = AnchorStyles.None;
			label7.AutoSize = true;
			label7.BackColor = Color.Transparent;
			label7.Font = new Font("Microsoft Sans Serif", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label7.Location = new Point(35, 225);
			label7.Name = "label7";
			label7.Size = new Size(388, 13);
			label7.TabIndex = 33;
			label7.Text = "This is a free software by Example Software Ltda";
			label7.TextAlign = ContentAlignment.MiddleCenter;
			label8.Anchor = AnchorStyles.None;
			label8.AutoSize = true;
			label8.BackColor = Color.Transparent;
			label8.Font = new Font("Microsoft Sans Serif", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label8.Location = new Point(77, 238);
			label8.Name = "label8";
			label8.Size = new Size(293, 13);
			label8.TabIndex = 34;
			label8.Text = "If you like it and want to donate any value, look how to do at:";
			label8.TextAlign = ContentAlignment.MiddleCenter;
			linkLabel1.Anchor = AnchorStyles.None;
			linkLabel1.AutoSize = true;
			linkLabel1.BackColor = Color.Transparent;
			linkLabel1.Location = new Point(91, 251);
			linkLabel1.Name = "linkLabel1";
			linkLabel1.Size = new Size(223, 13);
			linkLabel1.TabIndex = 35;
			linkLabel1.TabStop = true;
			linkLabel1.Text = "http://www.dnsupdater.example/dyndns";
			linkLabel1.TextAlign = ContentAlignment.MiddleCenter;
			notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
			notifyIcon1.BalloonTipText = "Current IP:";
			notifyIcon1.BalloonTipTitle = "CS Dynamic DNS Updater";
			notifyIcon1.ContextMenuStrip = contextMenuStrip1;
			notifyIcon1.Icon = (Icon)resources.GetObject("notifyIcon1.Icon");
			notifyIcon1.Text = "Current IP:";
			notifyIcon1.Visible = true;
			notifyIcon1.DoubleClick += new EventHandler(notifyIcon1_Click);
			notifyIcon1.BalloonTipClicked += new EventHandler(notifyIcon1_Click);
			contextMenuStrip1.Items.AddRange(new ToolStripItem[]
			{
				toolStripMenuItem1,
				toolStripMenuItem2
			});
			contextMenuStrip1.Name = "contextMenuStrip1";
			contextMenuStrip1.Size = new Size(124, 48);
			contextMenuStrip1.Text = "Updater";
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new Size(123, 22);
			toolStripMenuItem1.Text = "Restore";
			toolStripMenuItem1.Click += new EventHandler(toolStripMenuItem1_Click);
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new Size(123, 22);
			toolStripMenuItem2.Text = "Close";
			toolStripMenuItem2.Click += new EventHandler(toolStripMenuItem2_Click);
			timer1.Enabled = true;
			timer1.Interval = 30000;
			timer1.Tick += new EventHandler(timer1_Tick);
			SetIPURL.Location = new Point(84, 171);
			SetIPURL.Name = "SetIPURL";
			SetIPURL.Size = new Size(271, 20);
			SetIPURL.TabIndex = 37;
			SetIPURL.Text = "http://dynamic.zoneedit.com/auth/dynamic.html?dnsto=$IP$&host=$HOST$";
			toolTip1.SetToolTip(SetIPURL, "URL to set new IP to specified host");
			label9.AutoSize = true;
			label9.BackColor = Color.Transparent;
			label9.Location = new Point(18, 178);
			label9.Name = "label9";
			label9.Size = new Size(64, 13);
			label9.TabIndex = 36;
			label9.Text = "Set IP URL:";
			label9.TextAlign = ContentAlignment.TopRight;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackgroundImage = Properties.Resources.img_bg;
			ClientSize = new Size(458, 269);
			Controls.Add(SetIPURL);
			Controls.Add(label9);
			Controls.Add(pictureBox1);
			Controls.Add(linkLabel1);
			Controls.Add(label8);
			Controls.Add(label7);
			Controls.Add(pictureBox2);
			Controls.Add(IP_Prefix);
			Controls.Add(Label6);
			Controls.Add(Salva);
			Controls.Add(Get_IP);
			Controls.Add(GetIPURL);
			Controls.Add(Last_IP);
			Controls.Add(Senha);
			Controls.Add(Host);
			Controls.Add(Login);
			Controls.Add(Label4);
			Controls.Add(Label5);
			Controls.Add(Label3);
			Controls.Add(Label2);
			Controls.Add(Label1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "Form1";
			Text = "Dynanic DNS Changer";
			Resize += new EventHandler(Form1_Resize);
			FormClosing += new FormClosingEventHandler(Form1_FormClosing);
			Load += new EventHandler(Form1_Load);
			((ISupportInitialize)pictureBox1).EndInit();
			((ISupportInitialize)pictureBox2).EndInit();
			contextMenuStrip1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Complete Solutions\\DynDns", writable: true);
			if (registryKey == null)
			{
				registryKey = Registry.LocalMachine.OpenSubKey("Software\\Complete Solutions", writable: true);
				if (registryKey == null)
				{
					registryKey = Registry.LocalMachine.OpenSubKey("Software", writable: true);
					if (registryKey == null)
					{
						MessageBox.Show("Check Windows integrity - LocalMachine\\Software registry missing");
						return;
					}
					registryKey.CreateSubKey("Complete Solutions").Close();
					registryKey.Close();
					registryKey = Registry.LocalMachine.OpenSubKey("Software\\Complete Solutions", writable: true);
				}
				registryKey.CreateSubKey("DynDns").Close();
				registryKey.Close();
				registryKey = Registry.LocalMachine.OpenSubKey("Software\\Complete Solutions\\DynDns", writable: true);
			}
			Login.Text = registryKey.GetValue("Login", "").ToString();
			object password = registryKey.GetValue("Password", "");
			Senha.Text = password is byte[] ? Encoding.UTF8.GetString(ProtectedData.Unprotect((byte[])password, null, DataProtectionScope.CurrentUser)) : password.ToString();
			Host.Text = registryKey.GetValue("Hosts", "www.mysite.com.br").ToString();
			GetIPURL.Text = registryKey.GetValue("IPDetectURL", "http://dynamic.zoneedit.com/checkip.html").ToString();
			SetIPURL.Text = registryKey.GetValue("SetNewIPURL", "http://dynamic.zoneedit.com/auth/dynamic.html?dnsto=$IP$&host=$HOST$").ToString();
			IP_Prefix.Text = registryKey.GetValue("IPDetectPrefix", "IP Address:").ToString();
			Last_IP.Text = registryKey.GetValue("IP", "0.0.0.0").ToString();
			registryKey.Close();
			gCurIP = Last_IP.Text;
			notifyIcon1.BalloonTipText = "Current IP: " + gCurIP;
			notifyIcon1.Text = "Current IP: " + gCurIP;
			timer1.Start();
		}

		private string pega_pagina(string pagina, string usuario, string senha)
		{
			WebRequest webRequest = WebRequest.Create(pagina);
			if (usuario.Length > 0)
			{
				webRequest.Credentials = new NetworkCredential(usuario, senha);
			}
			else
			{
				webRequest.Credentials = CredentialCache.DefaultCredentials;
			}
			try
			{
				HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse();
				Stream responseStream = httpWebResponse.GetResponseStream();
				StreamReader streamReader = new StreamReader(responseStream);
				string result = streamReader.ReadToEnd();
				streamReader.Close();
				responseStream.Close();
				httpWebResponse.Close();
				return result;
			}
			catch
			{
				return "";
			}
		}

		private string ParseHosts(string Data)
		{
			return Data.Replace("\n", "").Replace("\r", "").Replace("'", "");
		}

		private void Get_IP_Click(object sender, EventArgs e)
		{
			string text = pega_pagina(GetIPURL.Text, "", "");
			int index = text.IndexOf(IP_Prefix.Text);
			if (index < 0)
			{
				MessageBox.Show("Prefix not found on documment.");
				MessageBox.Show(text);
				return;
			}
			text = text.Substring(index + IP_Prefix.Text.Trim().Length);
			index = text.IndexOf("<");
			if (index < 0)
			{
				MessageBox.Show("Sufix not found on documment.");
				return;
			}
			text = text.Substring(0, index);
			text = text.Replace("\n", "");
			text = text.Replace("\r", "");
			text = text.Trim();
			if (!text.Equals(gCurIP))
			{
				Last_IP.Text = text;
				string answer = pega_pagina(SetIPURL.Text.Replace("$IP$", text).Replace("$HOST$", ParseHosts(Host.Text)), Login.Text, Senha.Text);
				answer = answer.Replace("\n", "");
				answer = answer.Replace("\r", "");
				answer = answer.Trim();
				if (answer.IndexOf("<SUCCESS") >= 0)
				{
					RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Complete Solutions\\DynDns", writable: true);
					registryKey.SetValue("IP", text);
					registryKey.Close();
					Last_IP.Text = text;
					gCurIP = Last_IP.Text;
					notifyIcon1.BalloonTipText = "Current IP: " + gCurIP;
					notifyIcon1.Text = "Current IP: " + gCurIP;
				}
				else
				{
					MessageBox.Show("Failing to register new IP");
				}
			}
		}

		private void Salva_Click(object sender, EventArgs e)
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Complete Solutions\\DynDns", writable: true);
			registryKey.SetValue("Login", Login.Text);
			registryKey.SetValue("Password", ProtectedData.Protect(Encoding.UTF8.GetBytes(Senha.Text), null, DataProtectionScope.CurrentUser));
			registryKey.SetValue("Hosts", Host.Text);
			registryKey.SetValue("IPDetectURL", GetIPURL.Text);
			registryKey.SetValue("SetNewIPURL", SetIPURL.Text);
			registryKey.SetValue("IPDetectPrefix", IP_Prefix.Text);
			registryKey.Close();
			Last_IP.Text = gCurIP;
		}

		private void notifyIcon1_Click(object sender, EventArgs e)
		{
			Show();
			WindowState = FormWindowState.Normal;
		}

		private void Form1_Resize(object sender, EventArgs e)
		{
			if (FormWindowState.Minimized == WindowState)
			{
				Hide();
			}
		}

		private void toolStripMenuItem1_Click(object sender, EventArgs e)
		{
			Show();
			WindowState = FormWindowState.Normal;
		}

		private void toolStripMenuItem2_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Complete Solutions\\DynDns", writable: true);
			Last_IP.Text = registryKey.GetValue("IP", "0.0.0.0").ToString();
			registryKey.Close();
			gCurIP = Last_IP.Text;
			notifyIcon1.BalloonTipText = "Current IP: " + gCurIP;
			notifyIcon1.Text = "Current IP: " + gCurIP;
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			timer1.Stop();
			notifyIcon1.Dispose();
		}
	}
}

namespace Parm_Setting.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		public Settings()
		{
		}
	}
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new ResourceManager("Parm_Setting.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static Bitmap bandeira
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("bandeira", resourceCulture);
			}
		}

		internal static Bitmap CD
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("CD", resourceCulture);
			}
		}

		internal static Bitmap img_bg
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("img_bg", resourceCulture);
			}
		}

		internal static Bitmap img_logo_login
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("img_logo_login", resourceCulture);
			}
		}

		internal Resources()
		{
		}
	}
}
