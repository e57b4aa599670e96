using System;
using System.Diagnostics;
using System.IO;

namespace Garranix.Tests
{
    /// <summary>
    /// Runs a built program of this repository under mono, as a user does, with its own temp folder.
    /// </summary>
    internal static class ToolRunner
    {
        internal static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

        internal static string NewTempDir()
        {
            string sTempDir = Path.Combine(Path.GetTempPath(), "garranix-" + Path.GetRandomFileName());
            Directory.CreateDirectory(sTempDir);
            return sTempDir;
        }

        /// <returns>The exit code</returns>
        internal static int Run(string sProgram, string sTempDir, out string sOutput, string sArguments, params string[] environment)
        {
            var startInfo = new ProcessStartInfo("mono", $"\"{Path.Combine(Root, sProgram)}\" {sArguments}") { UseShellExecute = false, RedirectStandardOutput = true };
            startInfo.EnvironmentVariables["TMPDIR"] = sTempDir;
            for (int i = 0; i < environment.Length; i += 2)
            {
                startInfo.EnvironmentVariables[environment[i]] = environment[i + 1];
            }
            using (var process = Process.Start(startInfo))
            {
                sOutput = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Reads a file that a log may still hold open.
        /// </summary>
        internal static string ReadShared(string sFile)
        {
            using (var reader = new StreamReader(new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
