// Stand-in for System.EnterpriseServices' Publish, which Mono lacks: as regasm /codebase,
// records each public class under HKEY_CLASSES_ROOT\<ProgID> with its CodeBase.
using System.Reflection;
using Microsoft.Win32;

namespace System.EnterpriseServices.Internal
{
	public class Publish
	{
		public void RegisterAssembly(string AssemblyPath)
		{
			Assembly assembly = Assembly.LoadFrom(AssemblyPath);
			foreach (Type type in assembly.GetExportedTypes())
			{
				if (type.IsClass)
				{
					RegistryKey key = Registry.ClassesRoot.CreateSubKey(type.FullName);
					key.SetValue("Class", type.FullName);
					key.SetValue("CodeBase", assembly.CodeBase);
					key.Close();
				}
			}
		}
	}
}
