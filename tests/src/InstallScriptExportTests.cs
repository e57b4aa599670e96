/*
 * Drives the exported ILogging wrapper the way a setup does and checks the log and the shared
 * warning file it produces.
 */
using System;
using System.IO;
using Garranix.InstallScript.Export;
using Xunit;

namespace Garranix.Tests
{
    public class InstallScriptExportTests
    {
        [Fact]
        public void SetupLogsAndWarnsThroughTheExport()
        {
            string sTempDir = ToolRunner.NewTempDir();
            string sLogFile = Path.Combine(sTempDir, "setup.log");
            string sAppended = Path.Combine(sTempDir, "appended.txt");
            File.WriteAllText(sAppended, "  appended text\r\n");
            string sWarningFile = Path.Combine(Path.GetTempPath(), "Garranix.Warnings.txt");
            // The warning file sits at a fixed path in the test process's own temp folder, so a
            // leftover from an earlier run is removed first.
            File.Delete(sWarningFile);

            ILogging log = new RSDLog();
            log.OpenLog(sLogFile, "Setup of the product");
            // Text after a NUL character is expected to be cut off, in both the log and the
            // warning file.
            log.WriteLine((int)Classes.LogType.Error, "kept\0cut off");
            log.AppendFile(sAppended);
            Assert.False(log.WarningFileExists());
            log.AddLineToWarningFile("warned\0cut off");
            Assert.True(log.WarningFileExists());

            // The log is still open, so it is read with FileShare.ReadWrite.
            string sLog = ToolRunner.ReadShared(sLogFile);
            Assert.Contains("Info: setup: Setup of the product", sLog);
            Assert.Contains("Error: kept" + Environment.NewLine, sLog);
            Assert.Contains("Info: appended text" + Environment.NewLine, sLog);
            Assert.DoesNotContain("cut off", sLog);
            Assert.Equal("warned" + Environment.NewLine, File.ReadAllText(sWarningFile));
            File.Delete(sWarningFile);
        }
    }
}
