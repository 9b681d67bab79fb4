/*
 * Installs a browser context-menu entry and registers an assembly for COM. Install runs as an
 * installer custom action with paths from the "arg1" and "arg2" parameters, while Main does the
 * same work from the current directory with a fixed assembly name. Both write a per-user MenuExt
 * registry key that points at Context.html. They then fill Context.html from the Context0.html
 * template, using the first type found in the assembly, and finally register that assembly.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Reflection;
using System.EnterpriseServices.Internal;
using System.Windows.Forms;

namespace Quavilor
{
	[RunInstallerAttribute(true)]
	public class RegAsm2Com : Installer
	{
		public override void Install(IDictionary state)
		{
			// Runs the base installer steps before the custom work, so any failure below happens
			// after those steps.
			base.Install(state);
			MessageBox.Show("Begin Custom Action:");
			string rootDir = Context.Parameters["arg1"].Trim();
			// Drops the final character, e.g. "C:\App\" becomes "C:\App", so the later "\" joins
			// add only one separator; an empty value throws here.
			rootDir = rootDir.Substring(0
												, rootDir.Length - 1);
			string assembly2comFile = Context.Parameters["arg2"].Trim();
			string contextFile = rootDir + @"\Context.html";
			string keyName =
					"Quavilor 显示 Img Src Url";
			RegistryKey registryKey = 
				Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\MenuExt\" +
				keyName
				);
			registryKey.SetValue("", contextFile);
			registryKey.SetValue("contexts", 2);
			registryKey.Close();
			assembly2comFile = rootDir + @"\" + assembly2comFile;
			Assembly assembly = Assembly.LoadFrom(assembly2comFile);
            Type[] types = assembly.GetTypes();
			// Takes whichever type GetTypes returns first; an assembly with no types throws here.
			string typeLib = types[0].FullName;
			StreamReader reader = new StreamReader(File.OpenRead(rootDir + @"\Context0.html"));	
			string content = reader.ReadToEnd().Replace("%TypeLib%", typeLib);	
			reader.Close();
			// File.Create overwrites any existing Context.html.
			StreamWriter writer = new StreamWriter(File.Create(contextFile),Encoding.UTF8);	
			writer.Write(content);   //HTML 文件中使用的是 UTF-8 编码，所以解码时要使用 UTF-8 解码
			writer.Close();    
			Publish publish = new Publish();
			publish.RegisterAssembly(assembly2comFile);	
			MessageBox.Show("End Custom Action!");
		}

        public static void Main()
        {
            // Results depend on the working directory, which must hold Asm4Com.exe and
            // Context0.html.
            string rootDir = Directory.GetCurrentDirectory();
			string contextFile = rootDir + @"\Context.html";
			string keyName =
					"Quavilor 显示 Img Src Url";
			RegistryKey registryKey = 
				Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\MenuExt\" +
				keyName
				);
			registryKey.SetValue("", contextFile);
			registryKey.SetValue("contexts", 2);
			registryKey.Close();
			 String assemblyFile = @"Asm4Com.exe";
            assemblyFile = rootDir + @"\" + assemblyFile;
            Assembly assembly = Assembly.LoadFrom(assemblyFile);
            Type[] types = assembly.GetTypes();
			string typeLib = types[0].FullName;
			StreamReader reader = new StreamReader(File.OpenRead(rootDir + @"\Context0.html"));	
			string content = reader.ReadToEnd().Replace("%TypeLib%", typeLib);	
			reader.Close();
			StreamWriter writer = new StreamWriter(File.Create(contextFile),Encoding.UTF8);	
			writer.Write(content);   //HTML 文件中使用的是 UTF-8 编码，所以解码时要使用 UTF-8 解码
			writer.Close();    
			Publish publish = new Publish();
			publish.RegisterAssembly(assemblyFile);	
			MessageBox.Show("ok");	
        }

	}
}
