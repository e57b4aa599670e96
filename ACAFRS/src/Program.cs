/*
 * Parses command-line options and sets access rights on a registry key, a directory and a file,
 * each only when its option is given, or applies the default settings when none of the three is.
 * Each option is read by its short name first, then its long name, so the short form wins if both
 * appear. A help request returns before anything is changed, and any exception is caught and
 * logged together with the raw arguments.
 */
using System;
using Garranix.Classes;
using Garranix.InstallScript.Export;

namespace Garranix.Tools
{
	static class Program
	{
		static void Main(string[] args)
		{
			using (var theLog = RSDLog.InitLog(true))
			{
				var ParamDict = new CmdParams(args);

				if (ParamDict["?"] != null || ParamDict["h"] != null)
				{
					ShowHelp();
					return;
				}
				var Key = ParamDict["K"] ?? ParamDict["Key"];
				var Dir = ParamDict["D"] ?? ParamDict["Dir"];
				var File = ParamDict["F"] ?? ParamDict["File"];
				var Right = ParamDict["R"] ?? ParamDict["Rights"];
				var Inheritance = ParamDict["I"] ?? ParamDict["Inheritance"];
			    // Inheritance stays on unless the value is "false" in any letter case: "/I:False"
			    // turns it off, while "/I:no" or leaving the option out keeps it on.
			    var InheritanceFlag = Inheritance == null || Inheritance.ToLower() != "false";

				TheLog.WriteLine("Arguments:");
				TheLog.WriteLine(Environment.CommandLine);

				try
				{
					var theRSDTools = new RSDTools();

					// Default registry key and default files/folders
					if (Key == null && Dir == null && File == null)
					{
						TheLog.WriteLine("Setting default registry key and default files/folders...");
						theRSDTools.SetFolderSecurity();
					}
					// The targets are independent, so Key, Dir and File can be combined in one run
					// and are applied in this order; Right is passed on even when it is null.
					if (Key != null)
					{
						theRSDTools.SetRegistrySecurity(Key, Right, InheritanceFlag);
					}
					if (Dir != null)
					{
						theRSDTools.SetDirectorySecurity(Dir, Right, InheritanceFlag);
					}
					if (File != null)
					{
						theRSDTools.SetFileSecurity(File, Right, InheritanceFlag);
					}
					TheLog.WriteLine("============================== ACAFRS finished. ==============================");
				}
				catch (Exception ex)
				{
					var errTxt = $"Error: {ex.Message}\r\n";
					TheLog.WriteLine(errTxt);
					TheLog.WriteLine("Use ACAFRS -h for help.");
					TheLog.WriteLine("============================== ACAFRS started. ===============================");
					TheLog.WriteLine("Arguments:");
					foreach (var arg in args)
					{
						TheLog.WriteLine("\t" + arg);
					}
					TheLog.WriteLine(errTxt);
					TheLog.WriteLine("============================== ACAFRS finished. ==============================");
				}
			}
		}

		private static void ShowHelp()
		{
			TheLog.WriteLine("ACA Folder + Registry Security");
			TheLog.WriteLine("===============================================================================");
			TheLog.WriteLine("Run this program as an administrator! Only for x86 registry keys and folders.");
			TheLog.WriteLine("Set security info of registry key and folder to FullControl for BUILTIN\\Users");
			TheLog.WriteLine("");
			TheLog.WriteLine("Creates registry key if it does not exist.");
			TheLog.WriteLine("Creates folder if it does not exist.");
			TheLog.WriteLine("");
			TheLog.WriteLine("ACAFRS [options]");
			TheLog.WriteLine("/H or /?\t\tHelp");
			TheLog.WriteLine("/K: or /Key: \"<reg key>\"\tThe registry key to update the rights off (only HKLM keys!)");
			TheLog.WriteLine("/D: or /Dir: \"<folder>\"\tThe directory to update the rights off");
			TheLog.WriteLine("/F: or /File: \"<folder>\"\tThe file to update the rights off");
			TheLog.WriteLine("/R: or /Rights: \"<right>\"\tThe right to apply");
			TheLog.WriteLine("For the options\t\t/ or - are allowed.");
			TheLog.WriteLine("For values\t\t: or = are allowed.");
			TheLog.WriteLine("");
		}
	}
}
