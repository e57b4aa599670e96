/*
 * Hooks assembly resolution so that a referenced dll can be served from a resource embedded in
 * this assembly instead of from a file. The handler turns each failed request into a resource
 * name, reads that resource into a byte array and loads it from memory. When no such resource
 * exists it returns null, and the runtime reports its usual load failure.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Garranix.Tools
{
    /// <summary>
    /// Loads a dll from an embedded resource containing that dll instead of from a physical file. This avoids having to deploy a physical file.
    /// </summary>
    internal class ModuleInitializer
    {
        #region Public Methods
        [ModuleInitializer]
        public static void Run()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
        }
        #endregion

        #region Private Methods
        private static Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var thisNamespace = typeof(ModuleInitializer).Namespace;
            var resourceName = thisNamespace + ".Resources." + new AssemblyName(args.Name).Name + ".dll";
            return LoadAssemblyFromResource(resourceName);
        }

        private static Assembly LoadAssemblyFromResource(string sResourceName)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(sResourceName))
            {
                if (stream == null)
                {
                    return null;
                }
                var assemblyData = new byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);
                return Assembly.Load(assemblyData);
            }
        }
        #endregion
    }
}
