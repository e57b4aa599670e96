using System;
using System.Runtime.CompilerServices;
using Garranix.InstallScript.Export;

namespace InstallScriptHost
{
    /// <summary>
    /// Example host: does what an InstallScript setup does with Garranix.InstallScript.Export.dll.
    /// Arguments: the log file to open, and a file to append to it.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // The .NET Framework runs a module's initializer when it loads; Mono only does so once a
            // class with a static constructor is used, so the host runs it as the framework would.
            RuntimeHelpers.RunModuleConstructor(typeof(ILogging).Module.ModuleHandle);
            Log(args);
        }

        /// <summary>
        /// Kept out of Main, so that RSDLog is laid out, and Garranix.Classes looked for, only after the module constructor ran.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Log(string[] args)
        {
            ILogging log = new RSDLog();
            log.OpenLog(args[0], "InstallScriptHost example");
            log.WriteLine(0, "Setup started.");
            log.WriteLine(1, "This is a warning.");
            log.WriteLine(2, "This is an error.");
            log.AppendFile(args[1]);
            log.AddLineToWarningFile("A warning for the setup.");
            Console.WriteLine($"WarningFileExists: {log.WarningFileExists()}");
        }
    }
}
