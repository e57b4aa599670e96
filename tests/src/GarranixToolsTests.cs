/*
 * Runs the built GarranixTools program under mono with a netsh stub from the repository's stubs
 * folder, steers the run through environment variables, and checks the exit code, the firewall
 * rules written and the warning file; TranslateLib is also exercised in process.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Garranix.Tools;
using Xunit;

namespace Garranix.Tests
{
    public class GarranixToolsTests
    {
        private const string GarranixTools = "GarranixTools/bin/Debug/net48/GarranixTools.exe";
        /// <summary>
        /// The stubs folder comes first, so its netsh is found before any system one.
        /// </summary>
        private static readonly string StubsPath = Path.Combine(ToolRunner.Root, "stubs") + ":/usr/bin:/bin";

        [Fact]
        public void PrivateProfileGetsTheRulesAndNoWarning()
        {
            string sTempDir = ToolRunner.NewTempDir();
            string sRules = Path.Combine(sTempDir, "rules.txt");
            int iExitCode = ToolRunner.Run(GarranixTools, sTempDir, out _, "", "PATH", StubsPath, "NETSH_PROFILE", "Private", "NETSH_RULES", sRules);
            Assert.Equal(0, iExitCode);
            // Exactly one rule line is expected, for the tool's own program, limited to the domain
            // and private profiles.
            string sRule = Assert.Single(File.ReadAllLines(sRules));
            Assert.Contains("GarranixTools.exe", sRule);
            Assert.EndsWith("profile=domain,private", sRule);
            Assert.False(File.Exists(Path.Combine(sTempDir, "Garranix.Warnings.txt")));
        }

        [Fact]
        public void PublicProfileWarnsInTheUsersLanguage()
        {
            string sTempDir = ToolRunner.NewTempDir();
            int iExitCode = ToolRunner.Run(GarranixTools, sTempDir, out _, "", "PATH", StubsPath, "NETSH_PROFILE", "Public",
                "NETSH_RULES", Path.Combine(sTempDir, "rules.txt"), "LANG", "nl_NL.UTF-8");
            // 1 is ExitCodes.Warning: a public profile is reported through the warning file, in
            // Dutch because of LANG.
            Assert.Equal(1, iExitCode);
            Assert.Contains("De firewall heeft een Public profiel", File.ReadAllText(Path.Combine(sTempDir, "Garranix.Warnings.txt")));
        }

        [Fact]
        public void MissingNetshGivesUnknownAndIsLogged()
        {
            string sTempDir = ToolRunner.NewTempDir();
            // Without the stubs folder no netsh is on PATH, so starting it fails with a
            // Win32Exception, which is expected as exit code 2, ExitCodes.Unknown.
            int iExitCode = ToolRunner.Run(GarranixTools, sTempDir, out _, "", "PATH", "/usr/bin:/bin");
            Assert.Equal(2, iExitCode);
            Assert.Contains("Error: System.ComponentModel.Win32Exception", File.ReadAllText(Path.Combine(sTempDir, "GarranixTools.log")));
        }

        [Fact]
        public void TranslateLibTranslatesForTheCurrentLocaleOnly()
        {
            int iLcid = CultureInfo.CurrentUICulture.LCID;
            var table = new Dictionary<string, Dictionary<int, string>>();
            TranslateLib.Load(table);
            // AddTranslation is expected to return the untranslated string, and a later call for
            // the same text and LCID to replace the earlier translation.
            Assert.Equal("Hello", "Hello".AddTranslation(iLcid, "Hoi"));
            "Hello".AddTranslation(iLcid, "Hallo");
            "Bye".AddTranslation(iLcid + 1, "Doei");
            Assert.Equal("Hallo", "Hello".Translate());
            Assert.Equal("Hallo", table["Hello"][iLcid]);
            Assert.Equal("Bye", "Bye".T());
            Assert.Equal("Unknown", "Unknown".Translate());
            // Loading a fresh table drops all earlier translations.
            TranslateLib.Load(new Dictionary<string, Dictionary<int, string>>());
            Assert.Equal("Hello", "Hello".Translate());
        }
    }
}
