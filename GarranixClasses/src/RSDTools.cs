using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace Garranix.Classes
{
    /// <summary>
    /// Setup steps of the tools: rights for BUILTIN\Users, and the firewall.
    /// </summary>
    public class RSDTools
    {
        #region Public Methods
        /// <summary>
        /// Grants BUILTIN\Users the right on a key under HKEY_LOCAL_MACHINE in the 32-bit view, creating it when missing.
        /// </summary>
        /// <param name="sKey">Path of the key under HKEY_LOCAL_MACHINE</param>
        /// <param name="sRight">A RegistryRights name, case-insensitive; FullControl when null</param>
        /// <param name="bInheritance">The rule is inherited by subkeys</param>
        public void SetRegistrySecurity(string sKey, string sRight, bool bInheritance)
        {
            var rights = ParseRight<RegistryRights>(sRight);
            TheLog.WriteLine($"Setting {rights} for BUILTIN\\Users on registry key HKLM\\{sKey}...");
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                baseKey.CreateSubKey(sKey).Close();
                // Writing the rules needs a handle opened with ChangePermissions, which CreateSubKey does not ask for.
                using (var key = baseKey.OpenSubKey(sKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions | RegistryRights.ChangePermissions))
                {
                    var security = key.GetAccessControl();
                    security.AddAccessRule(new RegistryAccessRule(Users, rights,
                        bInheritance ? InheritanceFlags.ContainerInherit : InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
                    key.SetAccessControl(security);
                }
            }
        }

        /// <summary>
        /// Grants BUILTIN\Users the right on a folder, creating it when missing.
        /// </summary>
        /// <param name="sDirectory">The folder</param>
        /// <param name="sRight">A FileSystemRights name, case-insensitive; FullControl when null</param>
        /// <param name="bInheritance">The rule is inherited by subfolders and files</param>
        public void SetDirectorySecurity(string sDirectory, string sRight, bool bInheritance)
        {
            var rights = ParseRight<FileSystemRights>(sRight);
            TheLog.WriteLine($"Setting {rights} for BUILTIN\\Users on folder {sDirectory}...");
            var directory = Directory.CreateDirectory(sDirectory);
            var security = directory.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(Users, rights,
                bInheritance ? InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit : InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
            directory.SetAccessControl(security);
        }

        /// <summary>
        /// Grants BUILTIN\Users the right on an existing file.
        /// </summary>
        /// <param name="sFile">The file</param>
        /// <param name="sRight">A FileSystemRights name, case-insensitive; FullControl when null</param>
        /// <param name="bInheritance">Not used: a file has nothing to pass a rule on to</param>
        public void SetFileSecurity(string sFile, string sRight, bool bInheritance)
        {
            var rights = ParseRight<FileSystemRights>(sRight);
            TheLog.WriteLine($"Setting {rights} for BUILTIN\\Users on file {sFile}...");
            var file = new FileInfo(sFile);
            var security = file.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(Users, rights, AccessControlType.Allow));
            file.SetAccessControl(security);
        }

        /// <summary>
        /// The defaults: FullControl, inherited, on the key SOFTWARE\Garranix and the folder Garranix in the common application data.
        /// </summary>
        public void SetFolderSecurity()
        {
            SetRegistrySecurity(@"SOFTWARE\Garranix", null, true);
            SetDirectorySecurity(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Garranix"), null, true);
        }

        /// <summary>
        /// Adds an inbound allow rule for each program in the tool's own folder, for the domain and private profiles only.
        /// </summary>
        public void ConfigureComputer()
        {
            foreach (var sProgram in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.exe"))
            {
                RunNetsh($"advfirewall firewall add rule name=\"{Path.GetFileNameWithoutExtension(sProgram)}\" dir=in action=allow program=\"{sProgram}\" enable=yes profile=domain,private");
            }
        }

        /// <summary>
        /// Whether the current firewall profile is the public one.
        /// </summary>
        public bool UsingPublicFirewallProfile()
        {
            return RunNetsh("advfirewall show currentprofile").Contains("Public Profile");
        }
        #endregion

        #region Private Methods
        private static T ParseRight<T>(string sRight) where T : struct
        {
            return (T)Enum.Parse(typeof(T), sRight ?? "FullControl", true);
        }

        private static string RunNetsh(string sArguments)
        {
            TheLog.WriteLine($"netsh {sArguments}");
            var startInfo = new ProcessStartInfo("netsh", sArguments) { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
            using (var process = Process.Start(startInfo))
            {
                string sOutput = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                TheLog.WriteLine(sOutput);
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException($"netsh failed with exit code {process.ExitCode}: {sOutput}");
                }
                return sOutput;
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// BUILTIN\Users by its well-known SID, the same in every Windows language.
        /// </summary>
        private static SecurityIdentifier Users => new SecurityIdentifier("S-1-5-32-545");
        #endregion
    }
}
