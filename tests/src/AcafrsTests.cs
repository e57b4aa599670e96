/*
 * Runs the built ACAFRS tool under mono in a fresh temp folder per test and checks its console
 * output, its log, and the registry or file system it touched, and also checks CmdParams parsing
 * in process. ToolRunner points TMPDIR at the test's folder, so the log the tool writes to the
 * temp folder lands there and tests do not share it.
 */
using System;
using System.IO;
using Garranix.Classes;
using Microsoft.Win32;
using Xunit;

namespace Garranix.Tests
{
    public class AcafrsTests
    {
        /// <summary>
        /// Relative to ToolRunner.Root, the repository root.
        /// </summary>
        private const string Acafrs = "ACAFRS/bin/Debug/net48/ACAFRS.exe";

        /// <returns>The log of the run</returns>
        private static string RunAcafrs(string sTempDir, string sArguments)
        {
            ToolRunner.Run(Acafrs, sTempDir, out _, sArguments);
            return File.ReadAllText(Path.Combine(sTempDir, "ACAFRS.log"));
        }

        [Fact]
        public void HelpShowsTheUsage()
        {
            ToolRunner.Run(Acafrs, ToolRunner.NewTempDir(), out string sOutput, "/?");
            Assert.Contains("ACAFRS [options]", sOutput);
        }

        [Fact]
        public void KeyIsCreatedInTheLocalMachine32BitView()
        {
            string sTempDir = ToolRunner.NewTempDir();
            // The random temp folder name keeps the key unique to this run.
            string sKey = @"SOFTWARE\GarranixTest" + Path.GetFileNameWithoutExtension(sTempDir);
            string sLog = RunAcafrs(sTempDir, $"\"/K:{sKey}\"");
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                using (var key = baseKey.OpenSubKey(sKey))
                {
                    Assert.NotNull(key);
                }
                // Removed before the log is checked, so a failing log assertion leaves no key
                // behind.
                baseKey.DeleteSubKeyTree(sKey);
            }
            Assert.Contains($"/K:{sKey}", sLog);
        }

        [Fact]
        public void FolderIsCreatedWithTheRightGiven()
        {
            string sTempDir = ToolRunner.NewTempDir();
            string sDirectory = Path.Combine(sTempDir, "data");
            // ParseRight matches rights names case-insensitively, so "modify" is logged as
            // "Modify".
            string sLog = RunAcafrs(sTempDir, $"-Dir={sDirectory} /r:modify");
            Assert.True(Directory.Exists(sDirectory));
            Assert.Contains($"-Dir={sDirectory} /r:modify", sLog);
            Assert.Contains($"Setting Modify for BUILTIN\\Users on folder {sDirectory}", sLog);
        }

        [Fact]
        public void FileOptionReachesTheFileStep()
        {
            string sFile = Path.Combine(ToolRunner.NewTempDir(), "a.txt");
            File.WriteAllText(sFile, "");
            // Checked on the captured standard output rather than in the log.
            ToolRunner.Run(Acafrs, Path.GetDirectoryName(sFile), out string sOutput, $"/F:{sFile} /R:Read");
            Assert.Contains($"Setting Read for BUILTIN\\Users on file {sFile}", sOutput);
        }

        [Fact]
        public void WrongRightIsLoggedAndChangesNothing()
        {
            string sTempDir = ToolRunner.NewTempDir();
            string sDirectory = Path.Combine(sTempDir, "data");
            // Enum.Parse throws for an unknown name before Directory.CreateDirectory is reached,
            // so the folder must not exist afterwards.
            string sLog = RunAcafrs(sTempDir, $"/D:{sDirectory} /R:NoSuchRight");
            Assert.False(Directory.Exists(sDirectory));
            Assert.Contains("Error: ", sLog);
            Assert.Contains("NoSuchRight", sLog);
            Assert.Contains("Use ACAFRS -h for help.", sLog);
            Assert.Contains($"\t/D:{sDirectory}" + Environment.NewLine, sLog);
            Assert.Contains("\t/R:NoSuchRight" + Environment.NewLine, sLog);
        }

        [Fact]
        public void CmdParamsReadsOptionsAndValues()
        {
            // The value starts after the first ':' or '=': in "-File=C:\Data\a.txt" the '=' comes
            // first, giving name "File" and value "C:\Data\a.txt"; "loose" has no leading / or -
            // and is skipped.
            var options = new CmdParams(new[] { "/D:/tmp/data", @"-File=C:\Data\a.txt", "-h", "loose" });
            Assert.Equal("/tmp/data", options["D"]);
            Assert.Equal(@"C:\Data\a.txt", options["file"]);
            Assert.Equal("", options["H"]);
            Assert.Null(options["K"]);
            Assert.Null(options["loose"]);
        }
    }
}
