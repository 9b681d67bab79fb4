/*
 * Main creates an instance and shows one modal message box with the given text bracketed after a
 * fixed prefix.
 */
using System.Windows.Forms;

namespace Quavilor
{
	public class Asm4Com
	{
        public void ShowMsgbox(string Msg)
		{
			MessageBox.Show("sampleuser㊣www.Quavilor.example Invent: [" + Msg + "]");
		}

		static void Main()
		{
			Asm4Com o = new Asm4Com();
			o.ShowMsgbox("Hello World!");
		}
	}
}
