/*
 * Exposes a COM-visible logging object that forwards messages and warning lines to the
 * Garranix.Classes logging types. It also hooks assembly resolution so that dependent assemblies
 * can load from resources embedded in this one. The module initializer registers that resolve
 * handler as soon as the module loads. RSDLog opens its log through OpenLog and strips the tail
 * after a NUL from incoming strings.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Garranix.Classes;

namespace Garranix.InstallScript.Export
{
    // Module Initializer
    internal class ModuleInitializer
    {
        [ModuleInitializer]
        public static void Run()
        {
            // The handler is consulted only when normal probing fails to find an assembly.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainAssemblyResolve;
        }

        private static Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string rootNamespaceName = typeof(ModuleInitializer).Namespace;
            string resourceName = rootNamespaceName + ".Resources." + new AssemblyName(args.Name).Name + ".dll";

            return LoadAssemblyFromResource(resourceName);
        }

        private static Assembly LoadAssemblyFromResource(string sResourceName)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            using (var stream = executingAssembly.GetManifestResourceStream(sResourceName))
            {
                // A missing resource returns null, so the runtime goes on to its own resolution
                // failure.
                if (stream == null)
                {
                    return null;
                }

                byte[] block = new byte[stream.Length];
                stream.Read(block, 0, block.Length);

                return Assembly.Load(block);
            }
        }
    }

    // ILogging
    [ComVisible(true)]
    public interface ILogging
    {
        void WriteLine(int logType, string sMessage);
        void AppendFile(string sFullPath);
        bool WarningFileExists();
        void AddLineToWarningFile(string sMessage);
        void OpenLog(string sLogFileName, string sDescription);
    }

    // RSDLog Export
    [ComVisible(true)]
    public class RSDLog : ILogging
    {
        private Classes.RSDLog _rsdLog;

        public void OpenLog(string sLogFileName, string sDescription)
        {
            try
            {
                _rsdLog = Classes.RSDLog.InitLog(false, Path.GetFileNameWithoutExtension(sLogFileName), sDescription, false, sLogFileName);
            }
            catch (Exception err)
            {
                MessageBox.Show($"Error opening log, Err: {err}");
            }
        }

        private void FilterNull(ref string sSource)
        {
            // Null becomes empty and text is cut at the first NUL, so "abc\0xyz" yields "abc".
            sSource = sSource ?? "";
            int iNulChar = sSource.IndexOf('\0');
            if (iNulChar >= 0)
                sSource = sSource.Substring(0, iNulChar);
        }

        ~RSDLog()
        {
            // The handle exists only after a successful OpenLog, hence the null check.
            _rsdLog?.Dispose();
        }

        public void WriteLine(int logType, string sMessage)
        {
            FilterNull(ref sMessage);
            // The integer is cast directly to LogType, so callers pass the enum's numeric values.
            Classes.TheLog.WriteLine((LogType)logType, sMessage.Trim().TrimEnd('\r', '\n'));
        }

        public void AppendFile(string sFullPath)
        {
            try
            {
                string sContents = File.ReadAllText(sFullPath);
                Classes.TheLog.WriteLine(sContents.Trim());
            }
            catch (Exception err)
            {
                // Read failures are shown in a message box and are not rethrown to the caller.
                MessageBox.Show($"Error writing to log, message: {sFullPath}, Err: {err.Message}");
            }
        }

        public bool WarningFileExists()
        {
            return Classes.RSDWarnings.WarningFileExists();
        }

        public void AddLineToWarningFile(string sMessage)
        {
            FilterNull(ref sMessage);
            Classes.RSDWarnings.AddLineToWarningFile(sMessage);
        }
    }
}
