/*
 * Configures the computer inside a log scope and turns the outcome into an exit code: success, a
 * warning when the Public firewall profile is active, or unknown after any exception. The Dutch
 * text for the warning is registered before the sentence is translated. Translate then returns
 * Dutch under a Dutch UI culture and English otherwise.
 */
using Garranix.Classes;
using Garranix.InstallScript.Export;
using Garranix.Tools;

namespace Garranix.Tools
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            using (RSDLog.InitLog(true, null, "", false))
            {
                try
                {
                    var theRSDTools = new RSDTools();
                    theRSDTools.ConfigureComputer();
                    if (theRSDTools.UsingPublicFirewallProfile())
                    {
                        const string strText = @"The firewall is set to a Public profile, some firewall rules will not apply";
                        strText.AddTranslation(1043, @"De firewall heeft een Public profiel, sommige firewall regels zullen niet van toepassing zijn.");
                        RSDWarnings.AddLineToWarningFile(strText.Translate());
                        return (int)ExitCodes.Warning;
                    }
                    return (int)ExitCodes.Success;
                }
                catch (System.Exception e)
                {
                    // The full exception is logged before it is reduced to the Unknown exit code.
                    TheLog.WriteLine(LogType.Error, "{0}", e);
                    return (int)ExitCodes.Unknown;
                }

            }
        }
    }
}
