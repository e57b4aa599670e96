using System;
using System.IO;

namespace Garranix.Classes
{
    /// <summary>
    /// The warning file in the temp folder: the tools write it and the setup reads it, in other processes.
    /// </summary>
    public static class RSDWarnings
    {
        #region Public Methods
        public static void AddLineToWarningFile(string sMessage)
        {
            File.AppendAllText(WarningFile, sMessage + Environment.NewLine);
        }

        public static bool WarningFileExists()
        {
            return File.Exists(WarningFile);
        }
        #endregion

        #region Members
        private static string WarningFile => Path.Combine(Path.GetTempPath(), "Garranix.Warnings.txt");
        #endregion
    }
}
