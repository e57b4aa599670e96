/*
 * Registers, when the module loads, a resolver that supplies assemblies the runtime cannot find by
 * loading DLLs embedded as manifest resources in this assembly; a missing resource yields null, so
 * resolution fails as usual.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Garranix.Tools
{
	class ModuleInitializer
	{
		[ModuleInitializer]
		public static void Run()
		{
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
		}

		static Assembly CurrentDomainAssemblyResolve(Object sender, ResolveEventArgs args)
		{
			String sThisNameSpace = typeof(ModuleInitializer).Namespace;
			String sResourceName = sThisNameSpace + ".Resources."
				+ new AssemblyName(args.Name).Name + ".dll";
			return LoadAssemblyFromResource(sResourceName);
		}

		static Assembly LoadAssemblyFromResource(String sResourceName)
		{
			using (Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(sResourceName))
			{
				if (resStream == null)
				{
					return null;
				}

				Byte[] buffer = new Byte[resStream.Length];
				resStream.Read(buffer, 0, buffer.Length);
				return Assembly.Load(buffer);
			}
		}
	}
}
