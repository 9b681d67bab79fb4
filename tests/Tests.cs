using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Quavilor
{
	public class Tests
	{
		// Runs the action while a timer on this thread closes each box it opens; returns their texts.
		public static List<string> Shown(Action action)
		{
			List<string> texts = new List<string>();
			Timer timer = new Timer();
			timer.Tick += delegate
			{
				foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
				{
					texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
					form.Close();
				}
			};
			timer.Start();
			action();
			timer.Stop();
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
	}
}
