using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Parm_Setting.Tests
{
	// Starts Form1 as Program.Main does, on the registry under MONO_REGISTRY_PATH, and reaches its controls.
	internal static class Window
	{
		public const string KeyPath = "Software\\Complete Solutions\\DynDns";

		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static Form1 Start()
		{
			Form1 form = new Form1();
			form.Show();
			Application.DoEvents();
			return form;
		}

		// Lets the window manager and the form handle what was asked of them.
		public static void Settle()
		{
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		public static void ClearRegistry()
		{
			Registry.LocalMachine.DeleteSubKeyTree("Software\\Complete Solutions", false);
		}

		public static object Stored(string name)
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath))
			{
				return key == null ? null : key.GetValue(name);
			}
		}

		public static void Store(string name, string value)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
			{
				key.SetValue(name, value);
			}
		}

		public static T Get<T>(Form1 form, string name)
		{
			return (T)typeof(Form1).GetField(name, Members).GetValue(form);
		}

		public static string Text(Form1 form, string name)
		{
			return Get<Control>(form, name).Text;
		}

		public static void Raise(object sender, string onEvent)
		{
			sender.GetType().GetMethod(onEvent, Members).Invoke(sender, new object[] { EventArgs.Empty });
		}

		// Runs the action, closes each message box that it opens, and returns their texts (read from Mono's message box form).
		public static List<string> Messages(Action action)
		{
			List<string> texts = new List<string>();
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 100;
			closer.Tick += delegate
			{
				foreach (Form open in new List<Form>(Application.OpenForms.OfType<Form>()))
				{
					FieldInfo text = open.GetType().GetField("msgbox_text", Members);
					if (text != null)
					{
						texts.Add((string)text.GetValue(open));
						open.Close();
					}
				}
			};
			closer.Start();
			try
			{
				action();
			}
			finally
			{
				closer.Dispose();
			}
			return texts;
		}
	}
}
