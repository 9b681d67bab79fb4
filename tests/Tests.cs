/*
 * Tests a message-box program and its installer by running them and capturing the boxes they show.
 * Shown starts a Windows Forms timer whose ticks read the first open form's private msgbox_text
 * field and then close that form. Installed clears the MenuExt key and Context.html, runs an
 * install action through Shown, then checks the stored registry entry and that the HTML names
 * Quavilor.Asm4Com.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Quavilor
{
	public class Tests
	{
		/// <summary>
		/// The trailing slash is trimmed so that dir + "/Context.html" yields a single separator.
		/// </summary>
		static readonly string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
		const string menuExt = @"Software\Microsoft\Internet Explorer\MenuExt";

		// Runs the action, closing each box that it shows; returns their texts.
		static List<string> Shown(Action action)
		{
			List<string> texts = new List<string>();
			using (Timer timer = new Timer())
			{
				timer.Tick += delegate
				{
					if (Application.OpenForms.Count > 0)
					{
						Form form = Application.OpenForms[0];
						// Only one form is taken per tick, so a second box waits for a later tick.
						texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
						form.Close();
					}
				};
				timer.Start();
				action();
			}
			return texts;
		}

		[Fact]
		public void Asm4ComMainShowsHelloWorld()
		{
			Assert.Equal(new[] { "sampleuser㊣www.Quavilor.example Invent: [Hello World!]" }, Shown(() => typeof(Asm4Com).Assembly.EntryPoint.Invoke(null, null)));
		}

		[Fact]
		public void ShowMsgboxShowsTheImageUrl()
		{
			Assert.Equal(new[] { "sampleuser㊣www.Quavilor.example Invent: [http://localhost/cat.png]" }, Shown(() => new Asm4Com().ShowMsgbox("http://localhost/cat.png")));
		}

		// Runs the action where no MenuExt key is yet; checks the entry and Context.html.
		static List<string> Installed(Action action)
		{
			// Passing false makes deleting an absent key a no-op rather than an error.
			Registry.CurrentUser.DeleteSubKeyTree(menuExt, false);
			File.Delete(dir + "/Context.html");
			List<string> texts = Shown(action);
			RegistryKey entry = Registry.CurrentUser.OpenSubKey(menuExt + @"\Quavilor 显示 Img Src Url");
			// The stored path must use a backslash, unlike the slash paths the test itself reads.
			Assert.Equal(dir + @"\Context.html", entry.GetValue(""));
			Assert.Equal(2, entry.GetValue("contexts"));
			Assert.Contains("\"Quavilor.Asm4Com\"", File.ReadAllText(dir + "/Context.html"));
			return texts;
		}

		[Fact]
		public void InstallAddsTheMenuEntryAndContextHtml()
		{
			RegAsm2Com installer = new RegAsm2Com { Context = new InstallContext() };
			installer.Context.Parameters["arg1"] = dir + "/";
			installer.Context.Parameters["arg2"] = "Asm4Com.exe";
			Assert.Equal(new[] { "Begin Custom Action:", "End Custom Action!" }, Installed(() => installer.Install(new Hashtable())));
		}

		[Fact]
		public void MainAddsTheMenuEntryAndContextHtml()
		{
			Directory.SetCurrentDirectory(dir);
			Assert.Equal(new[] { "ok" }, Installed(RegAsm2Com.Main));
		}
	}
}
