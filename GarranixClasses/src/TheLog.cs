namespace Garranix.Classes
{
    /// <summary>
    /// Writes to the log opened last by RSDLog.InitLog; without an open log, messages are dropped.
    /// </summary>
    public static class TheLog
    {
        #region Public Methods
        public static void WriteLine(string sMessage)
        {
            WriteLine(LogType.Info, sMessage);
        }

        public static void WriteLine(LogType logType, string sMessage)
        {
            Current?.Write(logType, sMessage);
        }

        public static void WriteLine(LogType logType, string sFormat, params object[] args)
        {
            WriteLine(logType, string.Format(sFormat, args));
        }
        #endregion

        #region Members
        internal static RSDLog Current;
        #endregion
    }
}
